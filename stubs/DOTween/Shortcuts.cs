// Stands in for DOTween's ShortcutExtensions for Transform and RectTransform (move, rotate, scale, punch, shake).
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener V3(Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, Func<Vector3, Vector3, float, Vector3> lerp)
        {
            return new TweenerCore<Vector3>(() => get(), v => set(v), end, duration, lerp, (a, b) => a + b);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static Vector3 Snap(Vector3 v, bool snapping) { return snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v; }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return V3(() => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, t) => Snap(Lerp(a, b, t), snapping));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new TweenerCore<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, t) => Snap(a + (b - a) * t, snapping), (a, b) => a + b);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return V3(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        // Fast turns each axis the short way (at most 180 degrees); the axis-add modes add endValue to the rotation.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return V3(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue, duration, (a, b, t) =>
            {
                // WorldAxisAdd and LocalAxisAdd both add endValue to the Euler angles here;
                // DOTween instead turns the transform about world or local axes with quaternions.
                Vector3 change = mode >= RotateMode.WorldAxisAdd ? b : b - a;
                if (mode == RotateMode.Fast)
                    change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                return a + change * t;
            });
        }

        static float Shortest(float angle) { return angle - 360f * Mathf.Round(angle / 360f); }

        // Punch: a damped swing by punch and back, its backswings scaled by elasticity, ending where it began.
        static Tweener Punch(Func<Vector3> get, Action<Vector3> set, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            // This punch is a damped sine, and elasticity is not clamped; DOTween builds the punch
            // from straight segments between precomputed points and limits elasticity to the range
            // 0-1.
            int swings = Math.Max(2, (int)(vibrato * duration));
            return V3(get, set, Vector3.zero, duration, (a, b, t) =>
            {
                float wave = Mathf.Sin(t * swings * Mathf.PI);
                return Snap(a + punch * ((1 - t) * (wave < 0 ? wave * elasticity : wave)), snapping);
            }).SetEase(Ease.Linear);
        }

        // Shake: random offsets within strength that die down to zero; randomness (0-180) widens their spread.
        static Tweener Shake(Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, float randomness, bool snapping)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            Vector3[] points = new Vector3[n + 1];
            // Randomness here scales each axis by its own random factor; DOTween instead turns the
            // shake's direction by a random angle of up to randomness degrees.
            Func<float> r = () => Mathf.LerpUnclamped(1, UnityEngine.Random.Range(-1f, 1f), randomness / 180f);
            for (int i = 1; i < n; i++)
                points[i] = Vector3.Scale(strength, new Vector3(r(), r(), r())) * ((i % 2 == 0 ? -1 : 1) * (1 - (float)i / n));
            return V3(get, set, Vector3.zero, duration, (a, b, t) =>
            {
                int i = Math.Min((int)(t * n), n - 1);
                return Snap(a + Lerp(points[i], points[i + 1], t * n - i), snapping);
            }).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Punch(() => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity, snapping);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato, elasticity, false);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Punch(() => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity, false);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false)
        {
            return Shake(() => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, randomness, snapping);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return Shake(() => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), duration, strength, vibrato, randomness, false);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            return Shake(() => target.localScale, v => target.localScale = v, duration, strength, vibrato, randomness, false);
        }

        // Color helpers for the UI and sprite shortcuts: a plain colour tween, an alpha-only one, and a blendable one that
        // adds its change to the current colour so several can run at once.
        internal static Tweener ColorTo(Func<Color> get, Action<Color> set, Color end, float duration)
        {
            return new TweenerCore<Color>(() => get(), c => set(c), end, duration, (a, b, t) => a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener FadeTo(Func<Color> get, Action<Color> set, float end, float duration)
        {
            return DOTween.To(() => get().a, a => { Color c = get(); c.a = a; set(c); }, end, duration);
        }

        internal static Tweener BlendableColorTo(Func<Color> get, Action<Color> set, Color end, float duration)
        {
            Color change = end - get(), done = new Color(0, 0, 0, 0);
            return ColorTo(() => done, c => { set(get() + c - done); done = c; }, change, duration);
        }
    }
}
