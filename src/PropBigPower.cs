/*
 * Sets the player's lineExendSpeed to the fixed value 3000 while active and to 1000 on loss, using
 * the "BigPower" config row.
 */
using UnityEngine;

public class PropBigPower : IpropInterface
{
    public PropBigPower()
    {
        m_PropType = PropType.BigPower;
    }
    public override void SetType()
    {
        m_propName = "BigPower";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        m_player.lineExendSpeed = 3000f;
    }
    public override void LostEffect()
    {
        base.LostEffect();
        m_player.lineExendSpeed = 1000f;
    }
}
