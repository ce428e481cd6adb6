/*
 * Builds one DOTween punch tween that kicks position, rotation or scale by the punch vector and
 * springs back to the start value; method chooses which. vibrato and elasticity go straight to
 * DOTween, and snapping is used only for the position punch.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public class PunchAnimData : AnimDataBase
{
    public PunchAnimData()
    {
        movementType = AnimationMovementType.Punch;
    }

    public PunckAndShackMethod method;

    public Vector3 punch = Vector3.zero;

    public int vibrato = 10;

    /// <summary>
    /// Passed to DOTween as how far, from 0 to 1, the bounce goes back past the starting value.
    /// </summary>
    public float elasticity = 1;

    public bool snapping = false;

    protected override Tween[] StartRun(Transform trans)
    {
        List<Tween> tweenList = new List<Tween>();
        Tween tween = null;
        switch (method)
        {
            case PunckAndShackMethod.Position:
                tween = trans.DOPunchPosition(punch, duration, vibrato, elasticity, snapping);
                break;

            case PunckAndShackMethod.Rotation:
                tween = trans.DOPunchRotation(punch, duration, vibrato, elasticity);
                break;
            
            case PunckAndShackMethod.Scale:
                tween = trans.DOPunchScale(punch, duration, vibrato, elasticity);
                break;
        }
        tweenList.Add(tween);

        return tweenList.ToArray();
    }
}
