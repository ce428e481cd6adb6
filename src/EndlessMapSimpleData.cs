/*
 * Groups endless-mode level entries under one difficulty; sorting a list of groups puts them in
 * ascending difficulty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class EndlessMapSimpleData:IComparable<EndlessMapSimpleData>
{
    public int difficultyLevel;
    public List<LevelSimpleData> mapModelInfos = new List<LevelSimpleData>();

    public int CompareTo(EndlessMapSimpleData other)
    {
        return this.difficultyLevel.CompareTo(other.difficultyLevel);
    }
}
