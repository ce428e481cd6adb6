// Stands in for DOTween (Demigiant, DG.Tweening): the tween manager, driven by the engine stand-in's frame clock,
// with the enums, delegates and eases the game uses.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);
    public enum TweenType { Tweener, Sequence, Callback }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    /// <summary>
    /// This stub's Ease stops at InOutBounce; DOTween's enum goes on with Flash, InFlash, OutFlash,
    /// InOutFlash and two internal values, which cannot be chosen here.
    /// </summary>
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween() { EngineHost.OnFrame += Update; }

        internal static void Add(Tween t) { tweens.Add(t); }
        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active && t.isPlaying) t.Update(t.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return new TweenerCore<int>(getter, setter, endValue, duration, (a, b, t) => (int)System.Math.Round(a + (b - a) * t), (a, b) => a + b);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        // Penner's curves: each family's "in" curve, mirrored for Out and InOut.
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Unset) ease = defaultEaseType;
            if (ease == Ease.Linear) return t;
            int family = ((int)ease - 2) / 3, kind = ((int)ease - 2) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            // InOutBack and InOutElastic here are just the In curve mirrored; DOTween instead
            // scales Back's overshoot by 1.525 and uses a 0.45 elastic period for its InOut forms.
            return t < 0.5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case 5: return t <= 0 ? 0 : Mathf.Pow(2, 10 * (t - 1));
                case 6: return 1 - Mathf.Sqrt(1 - t * t);
                case 7: return t <= 0 || t >= 1 ? t : -Mathf.Pow(2, 10 * (t - 1)) * Mathf.Sin((t - 1.075f) * 2 * Mathf.PI / 0.3f);
                case 8: return t * t * (2.70158f * t - 1.70158f);
                case 9: return 1 - OutBounce(1 - t);
                default: return Mathf.Pow(t, family + 1);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }
}
