/*
 * Serializable record of one placed map object: its name, three transform values, into_x and
 * exit_x, sorting order and component data.
 */
using System;
using UnityEngine;
[Serializable]
public class MapObjectInfo
{
    [NonSerialized]
    public GameObject root;
    public string name;
    public ScriptValue[] transformData = new ScriptValue[3];
    public float into_x;
    public float exit_x;
    public int sortingOrder;
    public ScriptData[] componetInfo;
    [NonSerialized]
    public mapStyle mapStyle;
}
