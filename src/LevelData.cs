/*
 * Records a player's lock and pass state, stars, time and points on one level; lists of it sort by
 * level ID.
 */
using UnityEngine;

[System.Serializable]
public class LevelData : System.IComparable<LevelData>
{
    public int levelID;  // 关卡k

    // 是否未解锁
    public bool isLock;
    // 是否通过
    public bool isPass;
    // 关卡获取星星数量
    public int getStarNum;

    public int useTime;
    public int getPoint;

    public LevelData()
    {

    }

    public int CompareTo(LevelData other) {
        return this.levelID.CompareTo(other.levelID);
    }

    /// <summary>
    /// getPoint is not compared, so records that differ only in points count as equal.
    /// </summary>
    public bool EqualsTo(LevelData other) {
        if (this.levelID == other.levelID
         && this.isLock == other.isLock
         && this.isPass == other.isPass
         && this.getStarNum == other.getStarNum
         && this.useTime == other.useTime) {
            return true;
        }
        return false;
    }
}
