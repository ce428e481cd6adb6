/*
 * Tweens a transform between local positions, using anchoredPosition for RectTransforms and
 * localPosition otherwise. The direction decides where the move starts. Form_To first forces the
 * object to from. To starts from wherever the object is. Form reverses the tween with From, so the
 * object starts at to and travels back to where it was. SetTweenEndState jumps straight to to, and
 * OnDrawGizmos previews the path in the scene view.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public class MoveAnimData : AnimDataBase
{
    public MoveAnimData()
    {
        movementType = AnimationMovementType.Move;
    }

    /// <summary>
    /// Read only in the Form direction, where it is passed to From.
    /// </summary>
    public bool isRelative = false;
    public MovementDrection direction = MovementDrection.Form_To;

    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;

    public Ease easeMode = Ease.Linear;

    /// <summary>
    /// Passed to DOTween so the position is rounded to whole values while moving.
    /// </summary>
    public bool snapping = false;

    protected override Tween[] StartRun(Transform trans)
    {
        Tweener tween = null;
        List<Tween> tweenList = new List<Tween>();
        if (trans is RectTransform)
        {
            RectTransform rTrans = (trans as RectTransform);
            if (direction == MovementDrection.Form_To)
            {
                // Form_To places the object at from before the tween is built, so every run starts
                // at the same spot; in the other directions the current position is the start.
                rTrans.anchoredPosition = from;
            }
            tween = rTrans.DOAnchorPos(to, duration, snapping);
        }
        else
        {
            if (direction == MovementDrection.Form_To)
            {
                trans.transform.localPosition = from;
            }
            tween = trans.DOLocalMove(to, duration, snapping);

        }

        if (direction == MovementDrection.Form)
        {
            // From flips the tween: it starts at to, or at the current position plus to when
            // isRelative, and ends at the position the object had.
            tween = tween.From(isRelative);
        }
        tween.SetEase(easeMode);

        tweenList.Add(tween);
        return tweenList.ToArray();
    }

    public override void SetTweenEndState(Transform trans)
    {
        if (direction != MovementDrection.Form)
        {
            // A Form tween ends where the object started, so there is no end position to write for
            // it.
            if (trans is RectTransform)
            {
                (trans as RectTransform).anchoredPosition = to;
            }
            else
            {
                trans.transform.localPosition = to;
            }
        }
    }

    public void OnDrawGizmos(Transform transform)
    {
        MoveAnimData data = this as MoveAnimData;
        Gizmos.color = Color.yellow;
        // World positions for from and to are found by briefly setting localPosition to each one
        // and then restoring the old value, so the parent's transform is applied.
        Vector3 oldp = transform.localPosition;
        transform.localPosition = data.from;
        Vector3 fromPos2 = transform.position;
        transform.localPosition = data.to;
        Vector3 toPos2 = transform.position;
        transform.localPosition = oldp;

        if (data != null && data.direction == MovementDrection.Form_To)
        {
            Gizmos.DrawSphere(fromPos2, 15f);
            Gizmos.DrawSphere(toPos2, 15f);
            Gizmos.DrawLine(fromPos2, toPos2);
        }
        else if (data != null && data.direction == MovementDrection.Form)
        {
            if (!data.isRelative)
            {
                Gizmos.DrawSphere(toPos2, 15f);
                Gizmos.DrawLine(transform.position, toPos2);
            }
            else
            {
                transform.localPosition = oldp + data.to;
                Vector3 RelativeV3 = transform.position;
                transform.localPosition = oldp;

                Gizmos.DrawSphere(RelativeV3, 15f);
                Gizmos.DrawLine(transform.position, RelativeV3);
            }

        }
        else
        {
            Gizmos.DrawSphere(toPos2, 15f);
            Gizmos.DrawLine(transform.position, toPos2);
        }
    }
}
