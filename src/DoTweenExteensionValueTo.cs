/*
 * Tweens a plain int or float from one value to another with DOTween and reports the value to
 * optional callbacks. No target object is needed, because a captured local val is shared by the
 * getter and setter that DOTween drives. The per-frame callback receives val after each update,
 * and the completion callback receives the last value written.
 */
using UnityEngine;
using DG.Tweening;

public class DoTweenExteensionValueTo
{
    public static Tweener Int(int from, int to, float duration, float delay = 0, TweenCallback<int> onVirtualUpdate = null, TweenCallback<int> OnComplete = null)
    {
        int val = from;
        // DOTween reads the start value through this getter and writes each step through the
        // setter, so val always holds the current tweened value.
        Tweener tweener = DOTween.To(() =>
        {
            return val;
        },
          (int x) => val = x,
          to,
          duration);

        tweener.delay = delay;

        tweener.OnUpdate(() =>
        {
            if (onVirtualUpdate != null)
            {
                onVirtualUpdate(val);
            }
        });

        // The tweener is returned so the caller can chain more settings or kill it. OnComplete
        // returns that same tweener.
        return tweener.OnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete(val);
            }
        });
    }

    public static Tweener Float(float from, float to, float duration, float delay = 0, TweenCallback<float> onVirtualUpdate = null, TweenCallback<float> OnComplete = null)
    {
        float val = from;

        Tweener tweener = DOTween.To(() =>
        {
            return val;
        },
         (float x) => val = x,
         to,
         duration);

        tweener.delay = delay;
        tweener.OnUpdate(() =>
        {
            if (onVirtualUpdate != null)
            {
                onVirtualUpdate(val);
            }
        });


        return tweener.OnComplete(() =>
        {
            if (OnComplete != null)
            {
                OnComplete(val);
            }
        });
    }
}
