/*
 * Collects DoTweenAnimtions components in Awake, then plays or pauses every named animation on
 * each one. With isManyObjectPlaySameAnimation false, it takes the component from each transform
 * in animList that has at least one animation entry. With it true, it uses only the component on
 * this object. When method is Time, it plays right after collecting.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoRunAnimation : MonoBehaviour {

    public TriggerMethod method;

    public List<Transform> animList = new List<Transform>();

    public bool isManyObjectPlaySameAnimation;

    DoTweenAnimtions doTweenAnimtions;

    List<DoTweenAnimtions> doTweenAnimtionslist = new List<DoTweenAnimtions>();

	// Use this for initialization
	void Awake () {
        if (!isManyObjectPlaySameAnimation)
        {
            for (int i = 0; i < animList.Count; i++)
            {
                DoTweenAnimtions dotweenAnimation = animList[i].GetComponent<DoTweenAnimtions>();
                if (dotweenAnimation && dotweenAnimation.animDataList.Count > 0)
                {
                    doTweenAnimtionslist.Add(dotweenAnimation);
                }
            }
        }
        else
        {
            // This path adds the component without checking that its animDataList has entries,
            // unlike the animList path.
            doTweenAnimtions = GetComponent<DoTweenAnimtions>();
            if (doTweenAnimtions)
            {
                doTweenAnimtionslist.Add(doTweenAnimtions);
            }
        }

        if (method == TriggerMethod.Time)
            PlayAnim();

	}

    public void PlayAnim(CallBack OnComplete = null)
    {
        for (int i = 0; i < doTweenAnimtionslist.Count; i++)
        {
            DoTweenAnimtions dotweenAnimations = doTweenAnimtionslist[i];
            for (int j = 0; j < dotweenAnimations.animDataList.Count; j++)
            {
                // The same OnComplete is handed to every animation started here, not just the last
                // one.
                dotweenAnimations.PlayAnim(dotweenAnimations.animDataList[j].animationName, dotweenAnimations.transform, OnComplete);
            }
        }
    }

    public void PauseAnim()
    {
        for (int i = 0; i < doTweenAnimtionslist.Count; i++)
        {
            DoTweenAnimtions dotweenAnimations = doTweenAnimtionslist[i];
            for (int j = 0; j < dotweenAnimations.animDataList.Count; j++)
            {
                dotweenAnimations.PauseAnim(dotweenAnimations.animDataList[j].animationName);
            }
        }

    }
}
