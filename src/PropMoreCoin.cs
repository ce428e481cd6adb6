/*
 * While active, raises a static flag that marks coin gain as increased. Pickup and loss also
 * dispatch MoreCoinBegin and MoreCoinEnd.
 */
using UnityEngine;

public class PropMoreCoin : IpropInterface
{
    public PropMoreCoin()
    {
        m_PropType = PropType.MoreCoin;
    }
    /// <summary>
    /// Static, so it is shared by every instance.
    /// </summary>
    public static bool isMoreCoin = false;//获得金币增多是否生效

    public override void SetType()
    {
        m_propName = "MoreCoin";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        isMoreCoin = true;

        GlobalEvent.DispatchEvent(EventEnum.MoreCoinBegin);
    }
    public override void LostEffect()
    {
        base.LostEffect();
        isMoreCoin = false;

        GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
    }
}
