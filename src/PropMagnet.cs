/*
 * Turns on magnet mode on pickup: it sets the static flag and the player's isMagnet, then
 * dispatches MagnetBegin. Loss clears both and dispatches MagnetEnd.
 */
using UnityEngine;

public class PropMagnet : IpropInterface
{
    public PropMagnet()
    {
        m_PropType = PropType.Magnet;
    }
    /// <summary>
    /// Static, so every instance shares one flag and the most recent pickup or loss decides its
    /// value.
    /// </summary>
    public static bool s_isMagnet = false;//磁铁是否生效
    public override void SetType()
    {
        m_propName = "Magnet";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        s_isMagnet = true;
        m_player.isMagnet = true;

        GlobalEvent.DispatchEvent(EventEnum.MagnetBegin);
    }
    public override void LostEffect()
    {
        base.LostEffect();
        s_isMagnet = false;
        m_player.isMagnet = false;

        GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);
    }
}
