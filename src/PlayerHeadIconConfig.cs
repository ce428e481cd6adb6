/// <summary>
/// 头像配置表
/// </summary>
public class PlayerHeadIconConfig : ConfigDataBase
{
    public int id;
    public string unlockCoinType;//解锁需要的货币类型
    /// <summary>
    /// Amount of the unlockCoinType currency needed to unlock this icon.
    /// </summary>
    public int unlockNumber;

    public string iconPath;

    public string levelMapType;//关卡类型
    public int unlockLevel;//解锁关卡
    public string extraCondition;//额外的解锁条件（参数未知）
}
