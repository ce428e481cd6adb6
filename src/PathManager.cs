/*
 * Resolves a config key to a path string. The key list is fetched once from the config store on
 * the first lookup and then searched linearly; GetPlatformlPath appends an optional sub-path and
 * normalises separators through PathUtils.
 */
using LitJson;
using UnityEngine;
using System.Collections.Generic;

public class PathManager
{

    /// <summary>
    /// Null until the first lookup, then kept for the rest of the run.
    /// </summary>
    private static List<PathDataConfig> pathDataList = null;

    private static void Initialize()
    {
        pathDataList = ConfigDataManager.GetConfig<PathDataConfig>();
    }

    public static PathDataConfig GetOriginalConfigPathData(string keyName)
    {
        if (pathDataList == null)
        {
            Initialize();
        }

        for (int i = 0; i < pathDataList.Count; i++)
        {

            if (pathDataList[i].key == keyName)
            {
                return pathDataList[i];
            }
        }
        return null;
    }

    public static string GetOriginalPathData(string keyName)
    {
        PathDataConfig cPath = GetOriginalConfigPathData(keyName);

        if (cPath == null)
        {
            Debug.LogError("未找到路径数据 ，keyName: " + keyName);
            return string.Empty;
        }
        return cPath.path;
    }

    /// <summary>
    /// 获取对应平台路径
    /// </summary>
    /// <param name="keyName"></param>
    /// <param name="additionalPath"></param>
    /// <returns></returns>
    public static string GetPlatformlPath(string keyName, string additionalPath = "")
    {
        string path = GetOriginalPathData(keyName);

        // The default is an empty string, not null, so a trailing slash is always added by
        // default, and CreatePlatformPath then drops the empty segment: "UI" plus "" becomes "UI/"
        // and then "UI". An unknown key gives an empty path here, not null.
        if (additionalPath != null)
        {
            path = path + "/" + additionalPath;
        }

        path = PathUtils.CreatePlatformPath(path);
        return path;
    }
}
