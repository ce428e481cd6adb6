/*
 * Turns slash-separated relative asset paths into platform paths, and prefixes them with the Unity
 * data folder that matches a load or save location.
 */
using System;
using UnityEngine;
using System.IO;
public class PathUtils
{

    public static string CreatePlatformPath(string path)
    {
        string[] folderArray = path.Split('/');
        string newPath = string.Empty;

        if (folderArray.Length > 0)
        {
            newPath = folderArray[0];
        }

        // Segment 0 is taken as is, and later empty segments from doubled or trailing slashes are
        // skipped, so "a//b/" gives Path.Combine("a", "b"); a leading slash is lost, because "/a"
        // splits into "" and "a" and combining them gives just "a".
        for (int i = 1; i < folderArray.Length; i++)
        {
            if (folderArray[i] != string.Empty)
            {
                newPath = Path.Combine(newPath, folderArray[i]);
            }
        }

        return newPath;
    }

    public static string GetAssetLoadPath(string assetPath, AssetsLoadSaveType type)
    {
        string path = assetPath;

        switch (type)
        {
            // Resources paths stay relative, because Resources.Load takes paths relative to a
            // Resources folder.
            case AssetsLoadSaveType.ResourcesAssets:
                break;
            case AssetsLoadSaveType.PersistentAssets:
                path = Application.persistentDataPath + "/" + path;
                break;
            case AssetsLoadSaveType.StreamingAssets:
                path = Application.streamingAssetsPath + "/" + path;
                break;
        }
        return path;
    }

    public static string GetAssetSavePath(string assetPath, AssetsLoadSaveType type)
    {
        string path = assetPath;

        switch (type)
        {
            // Saving into Resources targets Assets/Resources under Application.dataPath, unlike
            // loading, which keeps the path relative.
            case AssetsLoadSaveType.ResourcesAssets:
                path = Application.dataPath + "/Resources/" + path;
                break;
            case AssetsLoadSaveType.PersistentAssets:
                path = Application.persistentDataPath + "/" + path;
                break;
            case AssetsLoadSaveType.StreamingAssets:
                path = Application.streamingAssetsPath + "/" + path;

                break;
        }
        return path;
    }
}
