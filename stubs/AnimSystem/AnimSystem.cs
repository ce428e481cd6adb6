// Stand-in for the AnimSystem tween helper (MyUnityFrameWork): tweens on the frame clock that set a UI object's
// alpha, anchored position or size, eased by InteType, then call back with the extra arguments.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void AnimCallBack(params object[] arg);

public enum InteType { Default, Linear, InBack, InCubic, InQuad, OutCubic, OutExpo, OutQuad, OutQuart }

public static class AnimSystem
{
    class Anim { public GameObject target; public float time, elapsed; public InteType inte; public Action<float> step; public AnimCallBack callBack; public object[] args; }
    static readonly List<Anim> anims = new List<Anim>();
    static bool hooked;

    public static void UguiAlpha(GameObject animObject, float from, float to, float time = 0.5f, InteType interp = InteType.Default, bool isChild = false, AnimCallBack callBack = null, params object[] parameter)
    {
        Graphic[] graphics = isChild ? animObject.GetComponentsInChildren<Graphic>(true) : animObject.GetComponents<Graphic>();
        Add(animObject, time, interp, t =>
        {
            foreach (Graphic g in graphics) { Color c = g.color; c.a = Mathf.LerpUnclamped(from, to, t); g.color = c; }
        }, callBack, parameter);
    }

    public static void UguiMove(GameObject animObject, Vector3 from, Vector3 to, float time = 0.5f, InteType interp = InteType.Default, AnimCallBack callBack = null, params object[] parameter)
    {
        RectTransform rt = animObject.GetComponent<RectTransform>();
        Add(animObject, time, interp, t => rt.anchoredPosition3D = Vector3.LerpUnclamped(from, to, t), callBack, parameter);
    }

    public static void UguiSizeDelta(GameObject animObject, Vector2 from, Vector2 to, float time = 0.5f, InteType interp = InteType.Default, AnimCallBack callBack = null, params object[] parameter)
    {
        RectTransform rt = animObject.GetComponent<RectTransform>();
        Add(animObject, time, interp, t => rt.sizeDelta = Vector2.LerpUnclamped(from, to, t), callBack, parameter);
    }

    static void Add(GameObject target, float time, InteType inte, Action<float> step, AnimCallBack callBack, object[] args)
    {
        if (!hooked) { hooked = true; EngineHost.OnFrame += Update; }
        step(0f);
        anims.Add(new Anim { target = target, time = time, inte = inte, step = step, callBack = callBack, args = args });
    }

    static void Update()
    {
        foreach (Anim a in anims.ToArray())
        {
            if (a.target == null) { anims.Remove(a); continue; }
            a.elapsed += Time.deltaTime;
            float p = a.time <= 0f ? 1f : Mathf.Clamp01(a.elapsed / a.time);
            a.step(Ease(a.inte, p));
            if (p < 1f) continue;
            anims.Remove(a);
            if (a.callBack != null) a.callBack(a.args);
        }
    }

    static float Ease(InteType type, float t)
    {
        switch (type)
        {
            case InteType.InBack: return t * t * (2.70158f * t - 1.70158f);
            case InteType.InCubic: return t * t * t;
            case InteType.InQuad: return t * t;
            case InteType.OutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case InteType.OutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case InteType.OutQuad: return t * (2f - t);
            case InteType.OutQuart: return 1f - Mathf.Pow(1f - t, 4f);
            default: return t;
        }
    }
}
