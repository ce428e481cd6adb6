/*
 * Plays the ColorAnimData set in the inspector by handing it to the base player.
 */
using UnityEngine;

public class ColorAnimPlayObject : AnimPlayObjectBase
{
    public ColorAnimData animData;
    protected override void OnAwake()
    {
        animDataBase = animData;
    }
}
