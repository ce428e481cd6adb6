/*
 * Loads assets from ".assetbundle" files in the persistent or streaming data folders. The sync
 * path uses AssetBundle.LoadFromFile, and the async path uses a WWW request on a coroutine host
 * that is kept across scene loads. Each path takes the bundle's main asset, unloads the bundle
 * without destroying loaded objects and caches the result. In the async case it also reports back
 * to ResourcesManager so the queue advances.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class HandleForWWWLoadAssets : IResourcesHandle
{
    MonoBehaviour mono;
    public void LoadResourceAsync(ResourceAssetData resData)
    {
        if (mono == null)
        {
            GameObject go = new GameObject("[ResourcesManager]");

            mono = go.AddComponent<ResLoadScript>();
            GameObject.DontDestroyOnLoad(go);
        }

        CheckIsExistsInPersistent(resData);

        mono.StartCoroutine(StartLoadBundle(resData));
    }

    /// <summary>
    /// Resolves the PersistentToStreamingAssets type: the persistent folder is used when the bundle
    /// file exists there, otherwise the streaming folder. The data's load type is changed in place,
    /// so every later path lookup on it uses the chosen folder.
    /// </summary>
    private void CheckIsExistsInPersistent(ResourceAssetData resData)
    {
        if (resData.resLoadType == AssetsLoadSaveType.PersistentToStreamingAssets)
        {
            resData.resLoadType = AssetsLoadSaveType.PersistentAssets;

            string bundlePath = resData.GetAssetLoadPath(true);

            if (Path.HasExtension(bundlePath))
                Path.ChangeExtension(bundlePath, ".assetbundle");
            else
                bundlePath += ".assetbundle";

            if (File.Exists(bundlePath) == false)
            {
                resData.resLoadType = AssetsLoadSaveType.StreamingAssets;
            }
        }
    }

    IEnumerator StartLoadBundle(ResourceAssetData resData)
    {
        // WWW receives the path as given, so it must already be a URL form the platform accepts.
        string bundlePath = resData.GetAssetLoadPath(true);

        bundlePath += ".assetbundle";

        WWW www = new WWW(bundlePath);

        yield return www;

        if ((www.error == null) || (www.error == string.Empty))
        {

            resData.ResourcesBundle = www.assetBundle;
            resData.MemoryData = www.assetBundle.mainAsset;
            // Unload(false) frees the bundle's own data but keeps MemoryData alive.
            www.assetBundle.Unload(false);
            ResourcesManager.Instance.AddDataToCache(resData);
        }
        else
        {
            Debug.LogError("Load Sources failed! path: " + bundlePath + "\n  __Error: " + www.error);
        }

        if (resData.callBack != null)
        {
            resData.callBack(resData);
        }

        // Cleared so the cached entry keeps no stale callback once it has run.
        resData.callBack = null;

        ResourcesManager.Instance.EndLoadOneResources();
    }

    public ResourceAssetData LoadResourcesData(ResourceAssetData resData)
    {
        CheckIsExistsInPersistent(resData);

        string path = resData.GetAssetLoadPath(true);

        if (Application.platform == RuntimePlatform.Android)
        {

            path = path.Replace("jar:file://", string.Empty);

            path = path.Replace("apk!/assets", "apk!assets");
        }

        path += ".assetbundle";

        try
        {
            resData.ResourcesBundle = AssetBundle.LoadFromFile(path);


            if (resData.ResourcesBundle == null)
            {
                Debug.Log("HandleForWWW load fail:load Type: " + resData.resLoadType);
                Debug.LogError("Load Sources failed! path: " + resData.GetAssetLoadPath());
            }
            else
            {
                resData.MemoryData = resData.ResourcesBundle.mainAsset;
            }

            resData.ResourcesBundle.Unload(false);

            ResourcesManager.Instance.AddDataToCache(resData);
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }

        return resData;
    }
}
