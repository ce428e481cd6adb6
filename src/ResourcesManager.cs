/*
 * Central asset loader and cache, created on first use, with its default load type read from the
 * settings store. Synchronous loads check the cache by key and otherwise go straight to the
 * handler for the load type. Asynchronous loads go into a queue processed one at a time, and each
 * handler calls EndLoadOneResources when done to start the next. Successful loads stay cached
 * until ReleaseAssets removes them, and static helpers also write, delete and read text save
 * files.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class ResourcesManager
{
    private static ResourcesManager instance = null;
    public static ResourcesManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new ResourcesManager();
                instance.resourcesAssetsHandle = new HandleForResourcesAssets();
                instance.wwwHandle = new HandleForWWWLoadAssets();

                // The setting is read as an int and cast to the enum, so its stored value must
                // match an AssetsLoadSaveType member.
                instance.Initialize((AssetsLoadSaveType)((int)Singleton<SettingConfigController>.Instance.GetData("ResourceLoadType").GetValue()));
            }
            return instance;
        }
    }

    private HandleForResourcesAssets resourcesAssetsHandle;

    private HandleForWWWLoadAssets wwwHandle;

    private AssetsLoadSaveType resLoadType;

    /// <summary>
    /// True while a queued request is in progress; it keeps a second chain of loads from starting.
    /// </summary>
    private bool isLoadingRes;

    /// <summary>
    /// Return All cache resources
    /// </summary>
    private Dictionary<string, ResourceAssetData> resDataDic = new Dictionary<string, ResourceAssetData>();
    /// <summary>
    /// cache this load of resources
    /// </summary>
    private Queue<ResourceAssetData> resDataQueue = new Queue<ResourceAssetData>();

    #region Get Attribute 
    public AssetsLoadSaveType ResType
    {
        get { return resLoadType; }
    }

    public bool IsLoadingRes
    {
        get { return isLoadingRes; }
    }

    /// <summary>
    /// Counts requests still waiting in the queue, not the one currently loading.
    /// </summary>
    public int ResidueResLoadCount
    {
        get
        {
            return resDataQueue.Count;
        }
    }

    public int ResCacheDicCount
    {
        get
        {
            return resDataDic.Count;
        }
    }
    #endregion

    #region Initialize
    public void Initialize(AssetsLoadSaveType ResType)
    {
        resLoadType = ResType;
    }

    private IResourcesHandle GetHandle(AssetsLoadSaveType ResType)
    {
        IResourcesHandle handle;
        // Only ResourcesAssets uses the Resources handler; the persistent, streaming and
        // PersistentToStreamingAssets types all go to the bundle handler.
        if (ResType == AssetsLoadSaveType.ResourcesAssets)
        {
            handle = resourcesAssetsHandle;
        }
        else
        {
            handle = wwwHandle;
        }
        return handle;
    }
    #endregion

    #region Load Resources Methods
    /// <summary>
    /// 通过相对路径synchronous load this asset
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public ResourceAssetData LoadResourcesData(string path)
    {
        return LoadResourcesData(resLoadType, path);
    }

    public ResourceAssetData LoadResourcesData(AssetsLoadSaveType ResType, string path)
    {
        ResourceAssetData data = CreateResourceAssetData(path, ResType);

        return LoadResourcesData(ResType, data);
    }

    public ResourceAssetData LoadResourcesData(ResourceAssetData resData)
    {
        return LoadResourcesData(resLoadType, resData);
    }


    public ResourceAssetData LoadResourcesData(AssetsLoadSaveType ResType, ResourceAssetData resData)
    {
        // The given type overrides whatever the data held. A cache hit returns the existing entry,
        // not resData, so resData's callback is not run.
        resData.resLoadType = ResType;
        //find this asset in the cache type
        ResourceAssetData result = GetResourceAssetDataFromCache(resData.Key);

        if (result != null)
        {
            return result;
        }

        // On a miss, the handler loads the asset and caches it on success; it returns resData even
        // when loading failed, with MemoryData left null.
        IResourcesHandle handle = GetHandle(ResType);

        return handle.LoadResourcesData(resData);
    }


    /// <summary>
    /// asynchronous load this asset
    /// </summary>
    /// <param name="path"></param>
    /// <param name="callBack"></param>
    public void LoadResourcesDataAsync(string path, CallBack<ResourceAssetData> callBack)
    {
        LoadResourcesDataAsync(ResType, path, callBack);
    }

    public void LoadResourcesDataAsync(AssetsLoadSaveType ResType, string path, CallBack<ResourceAssetData> callBack)
    {
        ResourceAssetData data = CreateResourceAssetData(path, ResType);

        LoadResourcesDataAsync(ResType, data, callBack);
    }

    public void LoadResourcesDataAsync(ResourceAssetData resData, CallBack<ResourceAssetData> callBack = null)
    {
        LoadResourcesDataAsync(ResType, resData, callBack);
    }

    /// <summary>
    /// 加载数据，根据不同的类型，确定如何去加载
    /// </summary>
    /// <param name="ResType"></param>
    /// <param name="path"></param>
    /// <param name="callBack"></param>
    public void LoadResourcesDataAsync(AssetsLoadSaveType ResType, ResourceAssetData resData, CallBack<ResourceAssetData> callBack)
    {
        // A null callback keeps any callback already set on resData.
        if (callBack != null)
        {
            resData.callBack = callBack;
        }

        resDataQueue.Enqueue(resData);

        // Only the first request of an idle period starts the chain; later requests wait in the
        // queue until EndLoadOneResources reaches them.
        if (!isLoadingRes)
        {
            isLoadingRes = true;
            StartLoadingRes();
        }
    }

    private void StartLoadingRes()
    {
        // A request for an asset that was cached after it was queued is served at once: its
        // callback is moved onto the cached entry and run, then the next item starts through
        // EndLoadOneResources, so a run of cached requests is handled in one synchronous call
        // chain.
        ResourceAssetData resData = resDataQueue.Dequeue();
        //先尝试从cache中取值。
        ResourceAssetData cache = GetResourceAssetDataFromCache(resData.Key);
        if (cache != null)
        {
            cache.callBack = resData.callBack;

            if (cache.callBack != null)
            {
                cache.callBack(cache);
            }

            EndLoadOneResources();
            return;
        }

        // Handlers finish asynchronously and must call EndLoadOneResources, or isLoadingRes stays
        // true and the queue stops.
        IResourcesHandle handle = GetHandle(resData.resLoadType);
        handle.LoadResourceAsync(resData);
    }
    #endregion

    #region Cache objects and assets
    /// <summary>
    /// return asset Data from ram
    /// </summary>
    /// <param name="asset"></param>
    /// <returns></returns>
    public ResourceAssetData GetResourceAssetDataFromCache(string key)
    {
        // Keys are the asset path without extension, so callers pass stripped paths, as
        // ReleaseAssets does.
        if (resDataDic.ContainsKey(key))
            return resDataDic[key];

        return null;
    }

    public static ResourceAssetData CreateResourceAssetData(string path, AssetsLoadSaveType ResType)
    {
        ResourceAssetData data = new ResourceAssetData();

        // ResName is set only when the path has an extension: "ui/Login.prefab" gives
        // "Login.prefab", while "ui/Login" leaves it empty.
        if (Path.HasExtension(path))
        {
            data.ResName = Path.GetFileName(path);
        }

        data.assetPath = path;

        data.resLoadType = ResType;

        return data;
    }

    /// <summary>
    /// cache This asset to ram and resourceaaData will return this asset
    /// the origin asset also need release manually
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="Key"></param>
    public void AddDataToCache(ResourceAssetData data)
    {
        // The first entry for a key wins; a later load of the same key is not stored, and its
        // object is not tracked here.
        if (resDataDic.ContainsKey(data.Key) == false)
        {
            resDataDic.Add(data.Key, data);
        }
    }

    public void EndLoadOneResources()
    {
        // Called by the handlers after each async load and by the cache-hit path; it pulls the
        // next request or marks the manager idle.
        if (resDataQueue.Count > 0)
        {
            StartLoadingRes();
        }
        else
        {
            isLoadingRes = false;
        }
    }
    #endregion

    #region 文件读写操作
    /// <summary>
    /// 写入到文件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="_data"></param>
    public static bool CreateSaveToFile(string path, string _data, AssetsLoadSaveType ResType)
    {

        // Maps the relative path to its save location for the type, e.g. PersistentAssets puts it
        // under persistentDataPath.
        ResourceAssetData data = CreateResourceAssetData(path, ResType);

        return CreateSaveToFile(data.GetAssetSavePath(), _data);
    }

    public static bool CreateSaveToFile(string path, string _data)
    {
        // Missing parent folders are created first; this step is outside the try, so a failure
        // there throws to the caller instead of returning false.
        string folderPath = Path.GetDirectoryName(path);

        if (!Directory.Exists(folderPath))
        {
            Directory.CreateDirectory(folderPath);
        }

        FileInfo fileInfo = new FileInfo(path);

        try
        {
            // Any existing file is deleted first, because OpenOrCreate does not truncate, and
            // leftover bytes of a longer old file would otherwise remain.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            FileStream fs = new FileStream(path, FileMode.OpenOrCreate);

            // GetBytes writes UTF-8 with no byte order mark.
            Byte[] uniBytes = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(_data);

            fs.Write(uniBytes, 0, uniBytes.Length);

            fs.Close();

            Debug.Log("File written: " + path);
        }
        catch (Exception e)
        {
            Debug.LogError("File written fail: " + path + "  ---:" + e);

            return false;
        }
        return true;
    }

    public static bool DeleteFile(string path, AssetsLoadSaveType ResType)
    {
        ResourceAssetData data = CreateResourceAssetData(path, ResType);

        return DeleteFile(data);

    }

    public static bool DeleteFile(ResourceAssetData resData)
    {
        string path = resData.GetAssetSavePath();
        FileInfo fileInfo = new FileInfo(path);


        try
        {
            // Deleting an absent file still logs and returns true.
            if (fileInfo.Exists)
            {
                fileInfo.Delete();
            }

            Debug.Log("File Delete: " + path);
        }
        catch (Exception e)
        {
            Debug.LogError("File delete fail: " + path + "  ---:" + e);

            return false;
        }

        return true;
    }

    public static string LoadSaveFile(string path)
    {
        if (!File.Exists(path))
        {
            Debug.Log("path dont exists ! : " + path);
            return string.Empty;
        }

        StreamReader streamReader = File.OpenText(path);

        StringBuilder strBuilder = new StringBuilder();
        string line = string.Empty;

        // ReadLine strips line breaks and they are not added back, so a multi-line file comes back
        // joined on one line. A missing file gives an empty string.
        while ((line = streamReader.ReadLine()) != null)
        {
            strBuilder.Append(line);
        }

        streamReader.Close();
        streamReader.Dispose();

        return strBuilder.ToString();
    }

    /// <summary>
    /// Loads the text file.
    /// </summary>
    /// <returns>The text file.</returns>
    /// <param name="jsonFilePath">Json file path.</param>
    /// <param name="type">Type.</param>
    public static string LoadTextFile(string jsonFilePath, AssetsLoadSaveType type)
    {
        string result = string.Empty;

        // Goes through the cached sync loader, so the text asset stays cached. The cast throws if
        // the loaded object is not a TextAsset.
        ResourceAssetData resourceAsset = ResourcesManager.Instance.LoadResourcesData(type, jsonFilePath);
        if (resourceAsset.MemoryData != null)
        {
            TextAsset textAsset = (TextAsset)resourceAsset.MemoryData;

            result = textAsset.text;
        }
        return result;
    }
    #endregion

    #region release asset

    /// <summary>
    /// release asset (hmm... It's the Garbage Collection done by user)
    /// </summary>
    /// <param name="key"></param>
    public void ReleaseAssets(string path)
    {
        // Strips the extension to match the cache key, e.g. "ui/Login.prefab" looks up "ui/Login".
        string key = Path.HasExtension(path) ? Path.ChangeExtension(path, null) : path;

        ResourceAssetData resData = GetResourceAssetDataFromCache(key);

        if (resData != null)
        { 
            resDataDic.Remove(resData.Key);
            // A bundle still referenced is unloaded without destroying loaded objects; the main
            // object is then released through Resources.UnloadAsset, unless it is a prefab, which
            // UnloadAsset rejects; Unity frees that once nothing uses it.
            if (resData.ResourcesBundle)
            {
                resData.ResourcesBundle.Unload(false);
                resData.ResourcesBundle = null;
            }
            if (!(resData.MemoryData is GameObject))
                Resources.UnloadAsset(resData.MemoryData);
        }
    }
    #endregion
}
