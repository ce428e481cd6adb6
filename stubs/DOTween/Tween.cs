// Stands in for DOTween's Tween, Tweener and their settings extensions: a tween waits its delay, reads its start value,
// then sets its target each frame by the eased fraction of each loop, and runs its callbacks.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public abstract class Tween : ABSSequentiable
    {
        public float delay;
        internal float duration, elapsedDelay, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.Unset;
        internal bool isIndependentUpdate, active = true, isPlaying = true, autoKill = true, started;
        internal TweenCallback onUpdate, onComplete;

        protected Tween(float duration) { this.duration = duration; DOTween.Add(this); }

        internal abstract void Startup();
        internal abstract void Apply(float t, int loop);

        internal void Update(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            if (!started) { started = true; Startup(); }
            position += dt;
            bool done = loops >= 0 && position >= duration * loops;
            int loop = done ? loops - 1 : (int)(position / duration);
            float t = done ? 1 : position / duration - loop;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            Apply(DOTween.Evaluate(ease, t), loopType == LoopType.Incremental ? loop : 0);
            onUpdate?.Invoke();
            if (!done) return;
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill) Kill();
        }

        /// <summary>
        /// Kill takes no complete argument here; DOTween's Kill(true) would first set the target to
        /// its end value and run the completion callback.
        /// </summary>
        public void Kill() { active = false; DOTween.Remove(this); }
        public void Pause() { isPlaying = false; }
    }

    public abstract class Tweener : Tween
    {
        protected Tweener(float duration) : base(duration) { }
        internal abstract void SetFrom(bool isRelative);
    }

    // A tween of one value of type T between a start and an end; lerp is unclamped so Incremental loops run on.
    sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T startValue, endValue;
        bool isFrom;

        public TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add) : base(duration)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.lerp = lerp; this.add = add;
        }

        internal override void Startup() { if (!isFrom) startValue = getter(); }
        internal override void Apply(float t, int loop) { setter(lerp(startValue, endValue, loop + t)); }

        internal override void SetFrom(bool isRelative)
        {
            T current = getter();
            startValue = isRelative ? add(current, endValue) : endValue;
            endValue = current;
            isFrom = true;
            setter(lerp(startValue, endValue, 0));
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// SetEase has no overshoot or amplitude argument here, so Back and Elastic always use
        /// their fixed constants; DOTween also offers SetEase with an overshoot value.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.isIndependentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T From<T>(this T t, bool isRelative = false) where T : Tweener { t.SetFrom(isRelative); return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}
