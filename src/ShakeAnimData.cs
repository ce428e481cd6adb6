/*
 * Builds one DOTween shake tween on position, rotation or scale, chosen by method. Unlike a punch,
 * it moves randomly within strength before settling. randomness goes to DOTween in degrees, from 0
 * to 180, where 0 shakes along one direction only. snapping is used only for the position shake.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;

[System.Serializable]
public class ShakeAnimData : AnimDataBase
{
    public ShakeAnimData()
    {
        movementType = AnimationMovementType.Shake;
    }

    public PunckAndShackMethod method;

    public Vector3 strength = Vector3.zero;

    public int vibrato = 10;

    public float randomness = 90;

    public bool snapping = false;

    protected override Tween[] StartRun(Transform trans)
    {
        Tween tween = null;
        switch (method)
        {
            case PunckAndShackMethod.Position:
                tween = trans.DOShakePosition(duration, strength, vibrato, randomness, snapping);
                break;

            case PunckAndShackMethod.Rotation:

                tween = trans.DOShakeRotation(duration, strength, vibrato, randomness);
                break;
            
            case PunckAndShackMethod.Scale:
                tween = trans.DOShakeScale(duration, strength, vibrato, randomness);
                break;
        }

        List<Tween> tweenList = new List<Tween>();
        tweenList.Add(tween);
        return tweenList.ToArray();
    }
}
