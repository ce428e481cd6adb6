/*
 * Plays one animation setting on its own transform. Subclasses assign animDataBase in OnAwake, and
 * Play calls OnAwake itself while it is still null, starts the tweens and sets isRunning. Start
 * registers the object with the controller, can jump to the end state first, and auto-plays when
 * method is Time and OnEnable has not already started it. OnEnable replays a Time object that is
 * not running, while OnDisable and OnDestroy kill its tweens. SetTweenEndState, like Play, calls
 * OnAwake while animDataBase is still null.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

public class AnimPlayObjectBase : MonoBehaviour
{
    public TriggerMethod method;
    protected AnimDataBase animDataBase;

    public bool isStartSetTweenEndState = false;

    bool isRunning = false;

    void Start()
    {
        AnimPlayObjectController.Register(this);

        if (isStartSetTweenEndState)
        {
            SetTweenEndState();
        }
        if (method == TriggerMethod.Time && isRunning == false)
        {
            OnAwake();
            Play();
        }
    }

    void OnDestroy()
    {
        AnimPlayObjectController.Remove(this);

        Kill();
    }

    void OnEnable()
    {
        if (isRunning == false && method == TriggerMethod.Time)
        {
            Play();
        }
    }

    void OnDisable()
    {
        Kill();

    }

    protected virtual void OnAwake()
    {
    }

    protected virtual void OnTrigger()
    {
    }

    public void Play(CallBack callback = null)
    {
        if (animDataBase == null)
        {
            OnAwake();
        }

        if (animDataBase != null)
        {
            Tween[] tweens = animDataBase.Do(transform);
            if (tweens != null && tweens.Length > 0)
            {
                // The callback goes only on the first tween and fires when that tween completes,
                // which with loops means after its last loop.
                tweens[0].OnComplete(() =>
                {
                    if (callback != null)
                    {
                        callback();
                    }
                });
            }
            isRunning = true;
        }

    }


    public void Kill()
    {
        if (animDataBase != null)
        {
            animDataBase.Stop();
            isRunning = false;
        }
    }

    public void SetTweenEndState()
    {
        if (animDataBase == null)
        {
            OnAwake();
        }

        if (animDataBase != null)
        {
            animDataBase.SetTweenEndState(transform);
        }
    }
}
