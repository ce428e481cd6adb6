/*
 * Creates GameObjects from prefabs named by a path key. The key is resolved through PathManager,
 * and the prefab is loaded synchronously through ResourcesManager with its default load type and
 * cache. A copy is then instantiated, renamed to the key and optionally parented.
 */
using UnityEngine;

/// <summary>
/// 外部资源加载管理类
/// </summary>
public class GetInstanceObject
{
    public static GameObject GetInstance(string prefabName)
    {
        return GetInstance(null, prefabName);
    }

    public static GameObject GetInstance(GameObject parent, string prefabName)
    {
        string path = PathManager.GetOriginalPathData(prefabName);

        return GetInstance(parent, prefabName, path);
    }

    public static GameObject GetInstance(GameObject parent, string prefabName, string path)
    {
        GameObject obj = GetPrefab(prefabName, path);
        if (obj == null)
        {
            return null;
        }

        GameObject instance = UnityEngine.GameObject.Instantiate(obj);
        // Renaming removes the "(Clone)" suffix Unity adds, so the instance carries the key name.
        instance.name = prefabName;

        if (parent)
        {
            // SetParent keeps world position by default, so the local position is reset afterwards
            // to place the instance at the parent's origin.
            instance.transform.SetParent(parent.transform);
            instance.transform.localPosition = Vector3.zero;
        }

        return instance;
    }


    public static GameObject GetPrefab(string prefabName)
    {
        string path = PathManager.GetOriginalPathData(prefabName);
        return GetPrefab(prefabName, path);
    }

    public static GameObject GetPrefab(string prefabName, string path)
    {
        ResourceAssetData resData = ResourcesManager.Instance.LoadResourcesData(path);
        if (resData.MemoryData != null)
        {
            // The "as" cast yields null when the loaded asset is not a GameObject.
            GameObject obj = resData.MemoryData as GameObject;
            return obj;
        }
        return null;
    }
}
