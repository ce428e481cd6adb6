/*
 * A map model plus a level's player start position, time limit and the number of stars needed to
 * unlock it.
 */
using UnityEngine;
[System.Serializable]
public class LevelMapModelInfo : MapModelInfo
{
    public Vector2 playerPosition = Vector2.zero;
    public float levelTimeLimit;
    public int unLockStarNumber;
}
