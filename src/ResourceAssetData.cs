/*
 * Describes one asset request and, once loaded, its result: where the asset lives, how to load it,
 * the loaded object and bundle, and a completion callback. Its Key, the asset path without
 * extension, is what ResourcesManager caches by. Requests for the same path with different load
 * types therefore share one cache entry.
 */
using System;
using UnityEngine;
using System.IO;

[System.Serializable]
public class ResourceAssetData
{
    //this call the ID of this Data object
    public int id;
    //what's the way to load this asset
    public AssetsLoadSaveType resLoadType;
    //the type of this Data 
    private string assetType = string.Empty;
    //the real path of this resources or file
    public string assetPath;
    //the unique key of this asset 
    private string key = string.Empty;
    //the bundle of this asset
    public AssetBundle ResourcesBundle;
    //the memory data of this asset
    private UnityEngine.Object memoryData;

    public string useName = string.Empty;

    private DataStyte refreshDataStyte;
    public CallBack<ResourceAssetData> callBack;

    public string ResName = string.Empty;
    public string description = string.Empty;

    public string Key
    {
        get
        {
            if (key == string.Empty)
            {
                // Computed once on the first read: "ui/Login.prefab" gives "ui/Login". Later
                // changes to assetPath do not change it.
                key = Path.ChangeExtension(assetPath, null);
            }
            return key;
        }
    }
    //the unique type of this data asset
    public string AssetType
    {
        get
        {
            if (memoryData != null && assetType == string.Empty)
                assetType = memoryData.GetType().Name;

            return assetType;
        }
    }

    /// <summary>
    /// Removing the extension matters for Resources.Load and for the bundle handlers, which append
    /// ".assetbundle". For example, "ui/Login.prefab" with the streaming type gives
    /// streamingAssetsPath + "/ui/Login".
    /// </summary>
    public string GetAssetLoadPath(bool isRemoveExtension = false)
    {
        string path = PathUtils.GetAssetLoadPath(assetPath, resLoadType);
        if (isRemoveExtension)
        {
            if (Path.HasExtension(path))
            {
                path = Path.ChangeExtension(path, null);
            }
        }
        return path;
    }

    public string GetAssetSavePath()
    {
        string path = PathUtils.GetAssetSavePath(assetPath, resLoadType);

        return path;
    }

    public UnityEngine.Object MemoryData
    {
        get
        {
            return memoryData;
        }
        set
        {
            memoryData = value;
        }
    }

    public DataStyte RefreshDataStyte
    {
        get
        {
            return refreshDataStyte;
        }
        set
        {
            refreshDataStyte = value;
        }
    }
}
