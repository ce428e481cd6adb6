/*
 * Plays the MoveAnimData set in the inspector; ticking on plays it once from the editor gizmo pass
 * and then clears the tick.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 移动动画
/// </summary>
public class MoveAnimPlayObject : AnimPlayObjectBase
{
    public MoveAnimData animdata;

    public bool on = false;

    protected override void OnAwake()
    {
        animDataBase = animdata;
    }
    void OnDrawGizmos()
    {
        if (on)
        {
            OnAwake();

            Play();

            on = false;
        }
        animdata.OnDrawGizmos(transform);
    }
}
