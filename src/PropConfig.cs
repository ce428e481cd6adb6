using UnityEngine;

public class PropConfig:ConfigDataBase
{
    public string ID;//道具ID
    public string name;//道具名称
    public bool isContinue;//是否持续或一击式道具
    public float continueTime;//持续时间
    public float blinkTime;//道具失效时的闪烁时间
    public float bigPower_multiple;//大力量速度倍数
    public float shrink_multiple;//缩小倍数
    public float moreCoin_multiple;//金币增加的倍数
    public float quickness_multiple;//速度倍数
    public string FX_continue;//图标特效名，用于道具持续时
    public string FX_loss;//特效名，用于道具消失时
    public string SFX_get;//获得时的音效
    public string SFX_loss;//失效时的音效
}
