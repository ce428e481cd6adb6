/*
 * Plays an AnimationItemData on a transform by starting one DOTween tween per movement type, and
 * can pause them all. DoTweenRun attaches the completion callback to the tween with the largest
 * delay plus duration, so the callback fires once, when the longest tween finishes. With no tween
 * to attach to, it fires immediately.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenAnimationUtil
{
    /// <summary>
    /// High Level function
    /// </summary>
    public static void DoTweenRun(Transform trans, AnimationItemData data, CallBack OnComplete = null)
    {
        if (trans == null)
        {
            Debug.LogError("DoTweenRun(Transform trans, DoTweenAnimationData data) , transform is null");
            return;
        }
        Tween tween = null;

        Tween completeTween = null; //for Register Complete Callback

        float maxDuration = -1f;

        foreach (AnimationMovementType p in data.moveTypeList)
        {
            AnimDataBase item = data.GetAnimMovementDataByUse(p);
            // Only the first tween returned by Do is used.
            tween = item.Do(trans)[0];

            // Example: delay 0.2 with duration 0.3 (0.5) beats duration 0.4 with no delay, so that
            // first tween carries the callback.
            if (item.delay + item.duration > maxDuration)
            {
                maxDuration = item.duration + item.delay;
                completeTween = tween;
            }

            if (tween != null)
            {
                // With ignoreTimeScale true, the tween keeps running while Time.timeScale is zero.
                tween.SetUpdate(data.ignoreTimeScale);
            }
        }


        if (completeTween != null)
        {
            completeTween.OnComplete(() =>
            {
                if (OnComplete != null)
                    OnComplete();
            });
        }
        else
        {
            if (OnComplete != null)
                OnComplete();
        }


    }

    public static void DoTweenPause(AnimationItemData data)
    {
        for (int i = 0; i < data.moveTypeList.Count; i++)
        {
            var item = data.GetAnimMovementDataByUse(data.moveTypeList[i]);
            item.Pause();
        }
    }
}
