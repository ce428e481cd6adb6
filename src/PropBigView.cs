/*
 * Raises cameraServer's large-view flag on pickup and lowers it on loss. The camera then eases its
 * orthographic size toward the larger or smaller view each frame.
 */
using UnityEngine;

public class PropBigView : IpropInterface
{
    public PropBigView()
    {
        m_PropType = PropType.BigView;
    }
    public override void SetType()
    {
        m_propName = "BigView";
    }
    public override void AcquireEffect()
    {
        base.AcquireEffect();
        cameraServer.instance.ToHighGameCameraSize();
    }
    public override void LostEffect()
    {
        base.LostEffect();
        cameraServer.instance.ToLowGameCameraSize();
    }
}
