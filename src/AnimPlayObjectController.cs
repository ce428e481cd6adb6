/*
 * Static registry of every live player, so any code can play, kill or finish all of them at once.
 * Players add themselves in Start and remove themselves in OnDestroy, and Register ignores
 * duplicates. Each loop tests the Unity object, so destroyed entries still in the list are
 * skipped.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnimPlayObjectController
{
    static List<AnimPlayObjectBase> animPlayObjectList = new List<AnimPlayObjectBase>();

    public static void Register(AnimPlayObjectBase anim)
    {
        if (!animPlayObjectList.Contains(anim))
        {
            animPlayObjectList.Add(anim);
        }
    }

    public static void Remove(AnimPlayObjectBase anim)
    {
        if (animPlayObjectList.Contains(anim))
        {
            animPlayObjectList.Remove(anim);
        }
    }

    public static void PlayAll()
    {
        foreach (AnimPlayObjectBase anim in animPlayObjectList)
        {
            if (anim)
            {
                anim.Play();
            }
        }
    }

    /// <summary>
    /// Plays only players whose trigger is Time, the ones that start by themselves.
    /// </summary>
    public static void AwakePlayAll()
    {
        foreach (AnimPlayObjectBase anim in animPlayObjectList)
        {
            if (anim && anim.method == TriggerMethod.Time)
            {
                anim.Play();
            }
        }
    }

    public static void KillAll()
    {
        foreach (AnimPlayObjectBase anim in animPlayObjectList)
        {
            if (anim)
            {
                anim.Kill();
            }
        }
    }

    public static void SetTweenEndState()
    {
        foreach (AnimPlayObjectBase anim in animPlayObjectList)
        {
            if (anim)
            {
                anim.SetTweenEndState();
            }
        }
    }
}
