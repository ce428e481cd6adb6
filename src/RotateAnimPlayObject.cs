/*
 * Plays the RotateAnimData set in the inspector by handing it to the base player.
 */
using UnityEngine;

public class RotateAnimPlayObject : AnimPlayObjectBase
{
    public RotateAnimData animData;
    protected override void OnAwake()
    {
        animDataBase = animData;
    }
}
