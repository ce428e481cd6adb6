/// <summary>
/// Data row for stamina rules: cap, recovery amount per period, and cost per game.
/// </summary>
public class StaminaChangeConfig : ConfigDataBase
{
    public string key;
    public int maxStaminaNumber;//最大体力值
    public int recoverPoint;//这么多体力 时间内
    public int recoverTime;//时间内回复体力 单位为秒
    public int costByGame;//开始游戏消耗多少
}
