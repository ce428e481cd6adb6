/*
 * On pickup, multiplies the player's current velocity once by quickness_multiple. For example,
 * (300,0) with a multiple of 2 becomes (600,0). Loss does only the base cleanup, so velocity is
 * not restored.
 */
using UnityEngine;

public class PropQuickNess : IpropInterface
{
    public PropQuickNess()
    {
        m_PropType = PropType.Quickness;
    }
    public override void SetType()
    {
        m_propName = "Quickness";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        m_player.rigidBody2D.velocity *= m_data.quickness_multiple;
    }
    public override void LostEffect()
    {
        base.LostEffect();
    }
}
