/*
 * Keeps a named list of AnimationItemData on an object and plays or pauses an entry by name
 * through DoTweenAnimationUtil. Every lookup is a linear scan of animDataList by exact
 * animationName. AddNewAnimationItemData keeps names unique. The public list can still be edited
 * directly, and only the first entry with a given name is ever used. In the editor, the move paths
 * of the stored animations are drawn as gizmos around this object.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DoTweenAnimtions : MonoBehaviour
{
    /// <summary>
    /// The animation list.
    /// </summary>
    public List<AnimationItemData> animDataList = new List<AnimationItemData>();

    /// <summary>
    /// Plaies the animation.
    /// </summary>
    /// <param name="animName">Animation name.</param>
    /// <param name="OnComplete">On complete.</param>
    public void PlayAnim(string animName, Transform trans, CallBack OnComplete = null)
    {
        // A missing name, or an entry with no movement types, still calls OnComplete, so callers
        // waiting on completion are never left hanging. Only a missing name is logged as an error.
        if (isContains(animName))
        {
            // The tween runs on the passed trans, which need not be this component's own
            // transform.
            AnimationItemData customAnimData = GetAnimationItemData(animName);
            if (customAnimData.moveTypeList.Count > 0)
            {
                DoTweenAnimationUtil.DoTweenRun(trans, customAnimData, OnComplete);
            }
            else
            {
                if (OnComplete != null)
                {
                    OnComplete();
                }
            }
        }
        else
        {
            if (OnComplete != null)
            {
                OnComplete();
            }
            Debug.LogError("Dont have Anim Data!");
        }
    }

    /// <summary>
    /// Pauses the animation.
    /// </summary>
    /// <param name="animName">Animation name.</param>
    public void PauseAnim(string animName)
    {
        // An unknown name is logged. An entry with no movement types is silently ignored.
        if (isContains(animName))
        {
            AnimationItemData customAnimData = GetAnimationItemData(animName);
            if (customAnimData.moveTypeList.Count > 0)
            {
                DoTweenAnimationUtil.DoTweenPause(customAnimData);
            }
        }
        else
        {
            Debug.LogError("Dont have Anim Data!");
        }
    }

    /// <summary>
    /// Adds the new animation item data.
    /// </summary>
    /// <returns>The new animation item data.</returns>
    /// <param name="animName">Animation name.</param>
    public AnimationItemData AddNewAnimationItemData(string animName)
    {
        // An existing name makes this return null and leaves the list unchanged, so callers must
        // check the result.
        if (isContains(animName))
        {
            return null;
        }

        AnimationItemData customAnimData = new AnimationItemData(animName);
        animDataList.Add(customAnimData);
        return customAnimData;
    }

    /// <summary>
    /// Removes the animation item data.
    /// </summary>
    /// <param name="animName">Animation name.</param>
    public void RemoveAnimationItemData(string animName)
    {
        if (isContains(animName))
        {
            // The entry is looked up again and that object is removed. Only the first entry with
            // the name goes, even if the list holds duplicates.
            animDataList.Remove(GetAnimationItemData(animName));
        }
    }

    /// <summary>
    /// Gets the animation item data.
    /// </summary>
    /// <returns>The animation item data.</returns>
    /// <param name="animName">Animation name.</param>
    public AnimationItemData GetAnimationItemData(string animName)
    {
        // The match is case-sensitive and ordinal, and the first hit wins. Null is returned when
        // nothing matches.
        foreach (AnimationItemData customAnimData in animDataList)
        {
            if (customAnimData.animationName == animName)
            {
                return customAnimData;
            }
        }

        return null;
    }

    /// <summary>
    /// Determines if is contains the specified animName.
    /// </summary>
    /// <returns><c>true</c> if is contains the specified animName; otherwise, <c>false</c>.</returns>
    /// <param name="animName">Animation name.</param>
    public bool isContains(string animName)
    {
        foreach (AnimationItemData customAnimData in animDataList)
        {
            if (customAnimData.animationName == animName)
            {
                return true;
            }
        }

        return false;
    }


    void OnDrawGizmos()
    {
        foreach (AnimationItemData customAnimData in animDataList)
        {
            // Only entries that have a Move movement are drawn. They are drawn relative to this
            // component's own transform.
            AnimDataBase animData = customAnimData.GetAnimMovementDataByUse(AnimationMovementType.Move);
            if (animData != null)
            {
                // The cast throws InvalidCastException if the data found for Move is not a
                // MoveAnimData.
                MoveAnimData moveData = (MoveAnimData)animData;
                moveData.OnDrawGizmos(transform);
            }
        }
    }
}
