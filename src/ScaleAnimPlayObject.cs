/*
 * Plays the ScaleAnimData set in the inspector by handing it to the base player.
 */
using UnityEngine;

public class ScaleAnimPlayObject : AnimPlayObjectBase
{
    public ScaleAnimData animData;
    protected override void OnAwake()
    {
        animDataBase = animData;
    }
}
