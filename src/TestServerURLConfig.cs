/// <summary>
/// 游戏配置表
/// </summary>
public class TestServerURLConfig : ConfigDataBase
{
    /// <summary>
    /// Same layout as ServerURLConfig, kept as its own config table.
    /// </summary>
    public string key;
    public string URL;
    public string port;
    public string userName;
    public string password;
    public string description;

}
