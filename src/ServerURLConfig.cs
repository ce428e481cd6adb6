/// <summary>
/// 游戏配置表
/// </summary>
public class ServerURLConfig : ConfigDataBase
{
    /// <summary>
    /// Key naming this server entry; URL and port are stored as separate strings.
    /// </summary>
    public string key;
    public string URL;
    public string port;
    public string userName;
    public string password;
    public string description;

}
