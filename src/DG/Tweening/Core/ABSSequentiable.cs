/*
 * Base data for items placed in a DOTween Sequence: the tween kind, its start and end positions in
 * sequence time, and a start callback.
 */
using UnityEngine;
using UnityEngine.Events;

#pragma warning disable 1591

namespace DG.Tweening.Core
{
    /// <summary>
    /// Used internally for tweens that are part of a <see cref="Sequence"/>
    /// </summary>
    public abstract class ABSSequentiable
    {
        public TweenType tweenType;
        public float sequencedPosition;
        public float sequencedEndPosition;
        public TweenCallback onStart;
    }
}
