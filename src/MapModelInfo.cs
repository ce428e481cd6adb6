/*
 * Serializable map layout made of an ID, a style and the objects placed on it, sorted by ID; the
 * scene root is kept out of JSON.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MapModelInfo : IComparable<MapModelInfo>
{
    [NonSerialized]
    public GameObject root;
    //mapi 地图数据Id
    public int mapID;
    public mapStyle m_mapStyle;
    public List<MapObjectInfo> mapObjectInfos = new List<MapObjectInfo>();

    public int CompareTo(MapModelInfo other)
    {
        return this.mapID.CompareTo(other.mapID);
    }
}
