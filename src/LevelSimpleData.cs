/*
 * An index entry that links a level ID to its map file path, with unserialized slots for a model
 * already loaded from that path.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelSimpleData :IComparable<LevelSimpleData>
{
    public int levelID;
    public string path;
    //必须标记为独有属性 否在Json序列化的时候没法自带的方式不序列化这个无法序列化属性
    [NonSerialized]
    public MapModelInfo tempCatchData;
    [NonSerialized]
    public LevelMapModelInfo tempLevelCatchData;
    public int CompareTo(LevelSimpleData other)
    {
        return this.levelID.CompareTo(other.levelID);
    }
}
