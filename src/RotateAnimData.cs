/*
 * Rotates a transform's local Euler angles with one tween. To starts from the current rotation.
 * Form reverses the tween, starting at to (offset by the current rotation when isRelative) and
 * returning to the current rotation. Form_To, and any other direction that reaches the last
 * branch, first snaps the rotation to from. rotateMode tells DOTween how to interpolate the
 * angles; Fast takes the shortest way.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;


[System.Serializable]
public class RotateAnimData : AnimDataBase
{
    public RotateAnimData()
    {
        movementType = AnimationMovementType.Rotate;
    }

    public bool isRelative = false;
    public RotateMode rotateMode = RotateMode.Fast;

    public MovementDrection direction = MovementDrection.Form_To;

    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    public Ease easeMode = Ease.Linear;

    protected override Tween[] StartRun(Transform trans)
    {
        Tween tween;
        if (direction == MovementDrection.To)
        {
            tween = trans.DOLocalRotate(to, duration, rotateMode);
        }
        else if (direction == MovementDrection.Form)
        {
            tween = trans.DOLocalRotate(to, duration, rotateMode).From(isRelative);
        }
        else
        {
            trans.transform.localRotation = Quaternion.Euler(from);
            tween = trans.DOLocalRotate(to, duration, rotateMode);
        }

        tween.SetEase(easeMode);

        List<Tween> tweenList = new List<Tween>();
        tweenList.Add(tween);
        return tweenList.ToArray();
    }

}
