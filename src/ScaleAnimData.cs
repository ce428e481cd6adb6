/*
 * Scales a transform with one tween, using the same direction modes as move and rotate. To grows
 * from the current scale, and Form runs from to back to the current scale. Any other direction
 * first sets localScale to from. The ease applies in every mode.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;


[System.Serializable]
public class ScaleAnimData : AnimDataBase
{
    public ScaleAnimData()
    {
        movementType = AnimationMovementType.Scale;
    }

    public bool isRelative = false;
    public MovementDrection direction = MovementDrection.Form_To;

    /// <summary>
    /// With the defaults, Form_To starts at zero scale, so the object is invisible until the tween
    /// moves it.
    /// </summary>
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    public Ease easeMode = Ease.Linear;

    protected override Tween[] StartRun(Transform trans)
    {
        Tween tween;
        if (direction == MovementDrection.To)
        {
            tween = trans.DOScale(to, duration);
        }
        else if (direction == MovementDrection.Form)
        {
            tween = trans.DOScale(to, duration).From(isRelative);
        }
        else
        {
            trans.transform.localScale = from;
            tween = trans.DOScale(to, duration);
        }

        tween.SetEase(easeMode);
        List<Tween> tweenList = new List<Tween>();
        tweenList.Add(tween);
        return tweenList.ToArray();
    }

}
