/*
 * Fades the screen to black and back. FadeIn darkens and calls back at full black, FadeOut clears,
 * FadeInToOut does both with a hold at black between (its callback at full black, the optional second
 * one when clear again). isFading is set while a fade runs; alpha is the black's opacity. Times are
 * real seconds, so fades also run while the game is paused.
 */
using System.Collections;
using UnityEngine;

public class CameraFade : MonoSingleton<CameraFade>
{
    public float alpha;
    public bool isFading;

    public void FadeIn(float time, CallBack callBack = null)
    {
        StartCoroutine(Run(time, 0, -1, callBack, null));
    }

    public void FadeOut(float time = 0.3f, CallBack callBack = null)
    {
        StartCoroutine(Run(-1, 0, time, null, callBack));
    }

    public void FadeInToOut(float inTime, float holdTime, float outTime, CallBack atBlack, CallBack end = null)
    {
        StartCoroutine(Run(inTime, holdTime, outTime, atBlack, end));
    }

    IEnumerator Run(float inTime, float holdTime, float outTime, CallBack atBlack, CallBack end)
    {
        isFading = true;
        if (inTime >= 0)
        {
            yield return Fade(1, inTime);
            if (atBlack != null)
            {
                atBlack();
            }
            yield return new WaitForSecondsRealtime(holdTime);
        }
        if (outTime >= 0)
        {
            yield return Fade(0, outTime);
        }
        isFading = false;
        if (end != null)
        {
            end();
        }
    }

    IEnumerator Fade(float to, float time)
    {
        float from = alpha;
        for (float t = 0; t < time; t += Time.unscaledDeltaTime)
        {
            alpha = Mathf.Lerp(from, to, t / time);
            yield return null;
        }
        alpha = to;
    }
}
