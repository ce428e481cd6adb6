/// <summary>
/// Data row for one rewarded ad type: its key, per-platform unit ids, reward, cooldown and extra
/// parameters.
/// </summary>
public class ADRewardConfig : ConfigDataBase
{

    public string key;
    public int coolingTimePlayOnce;//表示这个类型的广告播放一次以后应该冷却的时间 单位是秒 如果是0 表示看完广告就是解除冷却 
    public int rewardSpriteStone;
    public string otherParams;
    public string AdType;
    public string AdUnitID_Android;
    public string AdUnitID_ios;
    public string description;
}
