/// <summary>
/// Data row for one role skin: unlock currency and amount, prefab and icon paths, and level
/// condition.
/// </summary>
public class PlayerSkinInfoConfig : ConfigDataBase
{
    public int id;
    public string unlockCoinType;//解锁需要的货币类型
    public int unlockNumber;
    public string prefabPath;
    public string iconPath;

    public string levelMapType;//关卡类型
    public int unlockLevel;//解锁关卡
    public string extraCondition;//额外的解锁条件（参数未知）
}
