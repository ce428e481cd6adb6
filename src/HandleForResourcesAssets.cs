/*
 * Loads assets from Unity's built-in Resources folders, either at once or through a coroutine.
 * Both ways store a successful result in the ResourcesManager cache and run the data's callback
 * even on failure. After the async load, the manager is told to move on to its next queued
 * request.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HandleForResourcesAssets : IResourcesHandle
{
    MonoBehaviour mono;
    public void LoadResourceAsync(ResourceAssetData resData)
    {

        // Coroutines need a MonoBehaviour, so a host GameObject is created on the first async load
        // and reused afterwards; it is kept across scene loads, so a load in progress finishes.
        if (mono == null)
        {
            GameObject go = new GameObject("[ResourcesManager]");

            mono = go.AddComponent<ResLoadScript>();
            GameObject.DontDestroyOnLoad(go);
        }

        mono.StartCoroutine(StartLoad(resData));
    }

    IEnumerator StartLoad(ResourceAssetData resData)
    {
        // Resources paths must omit the file extension, hence true.
        string path = resData.GetAssetLoadPath(true);

        ResourceRequest request = Resources.LoadAsync(path);

        yield return request;

        UnityEngine.Object obj = request.asset;

        if (obj != null)
        {
            resData.MemoryData = obj;

            ResourcesManager.Instance.AddDataToCache(resData);
        }
        else
        {
            Debug.Log("HandleForResourcesAssets load fail: load Type: " + resData.resLoadType);
            Debug.LogError("Load Sources failed! path: " + path);
        }

        if (resData.callBack != null)
        {
            resData.callBack(resData);
        }

        // Called after the callback on success and on failure alike; without it the manager would
        // stay marked as loading and its queue would stall.
        ResourcesManager.Instance.EndLoadOneResources();
    }

    public ResourceAssetData LoadResourcesData(ResourceAssetData resData)
    {
        string path = resData.GetAssetLoadPath(true);

        resData.MemoryData = Resources.Load(path);

        if (resData.MemoryData == null)
        {
            Debug.LogError("Load Sources failed! path: " + path);
        }
        else
        {
            ResourcesManager.Instance.AddDataToCache(resData);
        }

        if (resData.callBack != null)
        {
            resData.callBack(resData);
        }

        return resData;
    }
}
