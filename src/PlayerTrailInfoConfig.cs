/// <summary>
/// 尾气轨迹配置表
/// </summary>
public class PlayerTrailInfoConfig : ConfigDataBase
{
    public int id;
    public string unlockCoinType;//解锁需要的货币类型
    /// <summary>
    /// TrailChangeItem shows this as the target in current/unlockNumber and compares it with the
    /// diamond count for diamond trails.
    /// </summary>
    public int unlockNumber;
    public string iconPath;
    public string levelMapType;//关卡类型
    public int unlockLevel;//解锁关卡
    public string extraCondition;//额外的解锁条件（参数未知）
}
