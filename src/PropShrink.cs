/*
 * Scales the player uniformly to shrink_multiple and calls ToShrink, using the lowercase "shrink"
 * config ID. For example, 0.5 halves the player's size. Loss always resets the scale to one, not
 * to the scale the player had before.
 */
using UnityEngine;

public class PropShrink : IpropInterface
{
    public PropShrink()
    {
        m_PropType = PropType.Shrink;
    }
    public override void SetType()
    {
        m_propName = "shrink";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        m_player.transform.localScale = new Vector3(m_data.shrink_multiple, m_data.shrink_multiple, m_data.shrink_multiple);
        m_player.ToShrink();

    }
    public override void LostEffect()
    {
        base.LostEffect();
        m_player.transform.localScale = Vector3.one;
        m_player.RemoveShrink();
    }
}
