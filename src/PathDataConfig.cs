/*
 * Serializable config row that maps a key to a path, with a directory flag and description.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PathDataConfig : ConfigDataBase
{
    public bool isDirectory;
    public string key;
    public string path;
    public string description;
}
