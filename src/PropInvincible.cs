using UnityEngine;

/// <summary>
/// Puts the player into its safe state on pickup and removes it when the prop ends, using the
/// "Invincible" config row.
/// </summary>
public class PropInvincible : IpropInterface
{
    public PropInvincible()
    {
        m_PropType = PropType.Invincible;
    }
    public override void SetType()
    {
        m_propName = "Invincible";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        m_player.ToSafeState();
    }
    public override void LostEffect()
    {
        base.LostEffect();
        m_player.RemoveSafeState();
    }

}
