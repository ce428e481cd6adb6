/*
 * On pickup, passes itself to the player through ToIsShield, so the player holds a reference to
 * this prop. Loss does only the base cleanup.
 */
using UnityEngine;

public class PropShield : IpropInterface
{
    public PropShield()
    {
        m_PropType = PropType.Shield;
    }
    public override void SetType()
    {
        m_propName = "Shield";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        m_player.ToIsShield(this);
    }
    public override void LostEffect()
    {
        base.LostEffect();
    }
}
