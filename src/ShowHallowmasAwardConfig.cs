/// <summary>
/// 游戏配置表
/// </summary>
public class ShowHallowmasAwardConfig : ConfigDataBase
{
    /// <summary>
    /// Part type kept as a string; together with id it names the item.
    /// </summary>
    public string playerPartType;
    public int id;
    public int passLevelGet;
    public string description;
}
