/// <summary>
/// 游戏配置表
/// </summary>
public class NormalURLConfig : ConfigDataBase
{
    /// <summary>
    /// Key under which this URL row is looked up.
    /// </summary>
    public string key;
    public string URL;
    public string description;
}
