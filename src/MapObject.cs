using System;
using UnityEngine;

/// <summary>
/// 地图对象类
/// </summary>
[Serializable]
public class MapObject : MonoBehaviour
{
    /// <summary>
    /// 地图对象数据
    /// </summary>
    public MapObjectInfo mapInfo;
    public bool isAutoMatchBorder = true;
}
