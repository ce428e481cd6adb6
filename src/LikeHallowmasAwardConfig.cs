/// <summary>
/// 游戏配置表
/// </summary>
public class LikeHallowmasAwardConfig : ConfigDataBase
{
    /// <summary>
    /// Part type kept as a string; together with id it names the award.
    /// </summary>
    public string playerPartType;
    public int id;
    public string description;
}
