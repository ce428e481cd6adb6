/*
 * Shared base for every animation setting: Do asks the subclass's StartRun for its DOTween tweens,
 * then gives each one the common loop count, loop type and delay. Do keeps the tweens it gets so
 * Stop and Pause act on that same set. The base StartRun returns null, so Do applies nothing and
 * returns null. SetTweenEndState is empty here; subclasses override it to jump to the final state.
 */
using UnityEngine;
using DG.Tweening;
using System;

[System.Serializable]
public class AnimDataBase
{
    [SerializeField, HideInInspector]
    protected AnimationMovementType movementType;
    public AnimationMovementType MovementType { get { return movementType; } }

    public float duration = 0.1f;

    public float delay = 0f;
    public int loopTimes;
    public LoopType loopType = LoopType.Restart;

    /// <summary>
    /// Holds only the result of the latest Do; a second Do replaces it, so Stop and Pause reach
    /// only the newest tweens.
    /// </summary>
    Tween[] tweens;

    /// <summary>
    /// 开始动画
    /// </summary>
    public Tween[] Do(Transform trans)
    {
        tweens = StartRun(trans);
        if (tweens != null && tweens.Length > 0)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].SetLoops(loopTimes, loopType);
                tweens[i].SetDelay(delay);
            }
        }

        return tweens;
    }

    protected virtual Tween[] StartRun(Transform trans)
    {
        return null;
    }

    public void Stop()
    {
        if (tweens != null && tweens.Length > 0)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Kill();
            }
        }
    }

    public void Pause()
    {
        if (tweens != null && tweens.Length > 0)
        {
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Pause();
            }
        }
    }

    public virtual void SetTweenEndState(Transform trans)
    {

    }
}
