// Stand-in for the AnimSystem tween helper (an older MyUnityFrameWork version, with InteType): tweens that move,
// rotate, scale, fade and run custom setters on the engine's frame clock (EngineHost.OnFrame, scaled time), then
// call back with the extra arguments they were given.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void AnimCallBack(params object[] arg);

public enum InteType { Default, Linear, InQuad, OutQuad, InCubic, OutCubic, OutQuart, OutExpo, InBack }

public enum RepeatType { Once, Loop }

public enum PathType { Bezier3 }

public static class AnimSystem
{
    class Anim
    {
        public GameObject go;
        public float time, elapsed;
        public InteType inte;
        public RepeatType repeat;
        public Action<float> apply;
        public AnimCallBack callBack;
        public object[] args;
    }

    static readonly List<Anim> anims = new List<Anim>();

    static AnimSystem() { EngineHost.OnFrame += Update; }

    static void Update()
    {
        foreach (Anim a in anims.ToArray())
        {
            if (!anims.Contains(a)) continue;
            if (!ReferenceEquals(a.go, null) && a.go == null) { anims.Remove(a); continue; }
            a.elapsed += Time.deltaTime;
            bool end = a.repeat == RepeatType.Once && a.elapsed >= a.time;
            float t = a.time <= 0f ? 1f : a.repeat == RepeatType.Loop ? a.elapsed % a.time / a.time : Mathf.Min(1f, a.elapsed / a.time);
            try
            {
                a.apply(Ease(a.inte, t));
                if (end) { anims.Remove(a); a.callBack?.Invoke(a.args ?? new object[0]); }
            }
            catch (Exception e) { anims.Remove(a); Debug.LogException(e); }
        }
    }

    static float Ease(InteType inte, float t)
    {
        switch (inte)
        {
            case InteType.InQuad: return t * t;
            case InteType.OutQuad: return t * (2f - t);
            case InteType.InCubic: return t * t * t;
            case InteType.OutCubic: return (t - 1f) * (t - 1f) * (t - 1f) + 1f;
            case InteType.OutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
            case InteType.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case InteType.InBack: return t * t * (2.70158f * t - 1.70158f);
            default: return t;
        }
    }

    static void Add(GameObject go, float time, InteType inte, RepeatType repeat, Action<float> apply, AnimCallBack callBack, object[] args)
    {
        apply(Ease(inte, 0f));
        anims.Add(new Anim { go = go, time = time, inte = inte, repeat = repeat, apply = apply, callBack = callBack, args = args });
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return Vector3.LerpUnclamped(a, b, t); }

    static Action<Vector3> Position(GameObject go, bool isLocal)
    {
        Transform tr = go.transform;
        return v => { if (isLocal) tr.localPosition = v; else tr.position = v; };
    }

    public static void Move(GameObject go, Vector3 to, float time = 0.5f, InteType inte = InteType.Default, bool isLocal = false, AnimCallBack callBack = null, params object[] args)
    {
        Move(go, isLocal ? go.transform.localPosition : go.transform.position, to, time, inte, RepeatType.Once, isLocal, callBack, args);
    }

    public static void Move(GameObject go, Vector3 from, Vector3 to, float time, InteType inte, bool isLocal = false, AnimCallBack callBack = null, params object[] args)
    {
        Move(go, from, to, time, inte, RepeatType.Once, isLocal, callBack, args);
    }

    public static void Move(GameObject go, Vector3 from, Vector3 to, float time, InteType inte, RepeatType repeat, bool isLocal = false, AnimCallBack callBack = null, params object[] args)
    {
        Action<Vector3> set = Position(go, isLocal);
        Add(go, time, inte, repeat, t => set(Lerp(from, to, t)), callBack, args);
    }

    /// <summary>Moves along a cubic Bézier curve whose control points lie at random within radius[0] of the start and radius[1] of the end.</summary>
    public static void BezierMove(GameObject go, Vector3 from, Vector3 to, float time, InteType inte, bool isLocal, PathType pathType, float[] radius, AnimCallBack callBack = null, params object[] args)
    {
        Vector3 c1 = from + (Vector3)(UnityEngine.Random.insideUnitCircle * radius[0]);
        Vector3 c2 = to + (Vector3)(UnityEngine.Random.insideUnitCircle * radius[1]);
        Action<Vector3> set = Position(go, isLocal);
        Add(go, time, inte, RepeatType.Once, t =>
        {
            float u = 1f - t;
            set(from * (u * u * u) + c1 * (3f * u * u * t) + c2 * (3f * u * t * t) + to * (t * t * t));
        }, callBack, args);
    }

    public static void Rotate(GameObject go, Vector3 from, Vector3 to, float time = 0.5f, InteType inte = InteType.Default, RepeatType repeat = RepeatType.Once, bool isLocal = false, AnimCallBack callBack = null, params object[] args)
    {
        Transform tr = go.transform;
        Add(go, time, inte, repeat, t => { if (isLocal) tr.localEulerAngles = Lerp(from, to, t); else tr.eulerAngles = Lerp(from, to, t); }, callBack, args);
    }

    public static void Scale(GameObject go, Vector3 to, float time = 0.5f, InteType inte = InteType.Default, AnimCallBack callBack = null, params object[] args)
    {
        Scale(go, go.transform.localScale, to, time, inte, callBack, args);
    }

    public static void Scale(GameObject go, Vector3 from, Vector3 to, float time, InteType inte = InteType.Default, AnimCallBack callBack = null, params object[] args)
    {
        Transform tr = go.transform;
        Add(go, time, inte, RepeatType.Once, t => tr.localScale = Lerp(from, to, t), callBack, args);
    }

    public static void UguiMove(GameObject go, Vector3 from, Vector3 to, float time = 0.5f, InteType inte = InteType.Default, AnimCallBack callBack = null, params object[] args)
    {
        RectTransform rt = (RectTransform)go.transform;
        Add(go, time, inte, RepeatType.Once, t => rt.anchoredPosition3D = Lerp(from, to, t), callBack, args);
    }

    public static void UguiSizeDelta(GameObject go, Vector2 from, Vector2 to, float time = 0.5f, InteType inte = InteType.Default, AnimCallBack callBack = null, params object[] args)
    {
        RectTransform rt = (RectTransform)go.transform;
        Add(go, time, inte, RepeatType.Once, t => rt.sizeDelta = Vector2.LerpUnclamped(from, to, t), callBack, args);
    }

    /// <summary>Fades the UI graphics of the object (and of its children when isChild).</summary>
    public static void UguiAlpha(GameObject go, float from, float to, float time = 0.5f, InteType inte = InteType.Default, bool isChild = false, AnimCallBack callBack = null, params object[] args)
    {
        Graphic[] graphics = isChild ? go.GetComponentsInChildren<Graphic>(true) : go.GetComponents<Graphic>();
        Add(go, time, inte, RepeatType.Once, t =>
        {
            foreach (Graphic g in graphics) { Color c = g.color; c.a = Mathf.LerpUnclamped(from, to, t); g.color = c; }
        }, callBack, args);
    }

    /// <summary>Fades the sprites and text meshes of the object (and of its children when isChild).</summary>
    public static void AlphaTo(GameObject go, float from, float to, float time = 0.5f, InteType inte = InteType.Default, RepeatType repeat = RepeatType.Once, bool isChild = true, AnimCallBack callBack = null, params object[] args)
    {
        SpriteRenderer[] sprites = isChild ? go.GetComponentsInChildren<SpriteRenderer>(true) : go.GetComponents<SpriteRenderer>();
        TextMesh[] texts = isChild ? go.GetComponentsInChildren<TextMesh>(true) : go.GetComponents<TextMesh>();
        Add(go, time, inte, repeat, t =>
        {
            float a = Mathf.LerpUnclamped(from, to, t);
            foreach (SpriteRenderer s in sprites) { Color c = s.color; c.a = a; s.color = c; }
            foreach (TextMesh m in texts) { Color c = m.color; c.a = a; m.color = c; }
        }, callBack, args);
    }

    /// <summary>Shows and hides the object every `space` seconds for `time` seconds, then leaves it shown.</summary>
    public static void Blink(GameObject go, float space, float time, RepeatType repeat = RepeatType.Once)
    {
        Add(go, time, InteType.Linear, repeat, t => go.SetActive(t >= 1f || (int)(t * time / space) % 2 == 1), null, null);
    }

    public static void CustomMethodToVector3(Action<Vector3> method, Vector3 from, Vector3 to, float time = 0.5f, InteType inte = InteType.Default, RepeatType repeat = RepeatType.Once, AnimCallBack callBack = null, params object[] args)
    {
        Add(null, time, inte, repeat, t => method(Lerp(from, to, t)), callBack, args);
    }

    /// <summary>Stops every tween of the object without calling back.</summary>
    public static void StopAnim(GameObject go)
    {
        anims.RemoveAll(a => ReferenceEquals(a.go, go));
    }
}
