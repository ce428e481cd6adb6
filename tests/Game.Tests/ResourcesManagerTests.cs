/*
 * Tests the resource manager's synchronous cache, its asynchronous queue, release, the Resources
 * folder scan, save-file helpers and the comparison of two asset lists. Each test runs on
 * EngineTest and moves frames forward with EngineHost.Step. Cache keys are asset paths without
 * their extension, so a path given with or without ".json" or ".prefab" reaches the same entry.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ResourcesManagerTests : EngineTest
{
    [Fact]
    public void SyncLoadIsCachedByPathWithoutExtension()
    {
        ResourceAssetData first = ResourcesManager.Instance.LoadResourcesData("Configs/GameValueConfig.json");
        Assert.IsType<TextAsset>(first.MemoryData);
        // The same data object must come back whether the path is given with or without its
        // extension.
        Assert.Same(first, ResourcesManager.Instance.LoadResourcesData("Configs/GameValueConfig"));
    }

    [Fact]
    public void AsyncQueueIsServedInOrderAcrossFramesAndSceneLoads()
    {
        ResourcesManager rm = ResourcesManager.Instance;
        // Releasing both assets first makes sure neither is already cached, so both requests go
        // through the queue.
        rm.ReleaseAssets("GlobalSettingConfig");
        rm.ReleaseAssets("Configs/PathDataConfig");
        var served = new List<string>();
        rm.LoadResourcesDataAsync("GlobalSettingConfig.json", d => served.Add(d.Key));
        rm.LoadResourcesDataAsync("Configs/PathDataConfig.json", d => served.Add(d.Key));
        // Callbacks are not run during the call itself.
        Assert.Empty(served);
        EngineHost.Step();
        // One step serves only the first queued request.
        Assert.Equal(new[] { "GlobalSettingConfig" }, served);
        SceneManager.Register("next", () => { });
        // A scene load between steps must not drop the request still waiting.
        SceneManager.LoadScene("next");
        EngineHost.Step();
        Assert.Equal(new[] { "GlobalSettingConfig", "Configs/PathDataConfig" }, served);
        // After the second request is served the queue is idle.
        Assert.False(rm.IsLoadingRes);
    }

    [Fact]
    public void ReleasedPrefabLeavesTheCache()
    {
        ResourcesManager rm = ResourcesManager.Instance;
        Assert.IsType<GameObject>(rm.LoadResourcesData("Prefabs/Effects/fx_Prop01.prefab").MemoryData);
        // Releasing with the extension still removes the entry cached under the path without it.
        rm.ReleaseAssets("Prefabs/Effects/fx_Prop01.prefab");
        Assert.Null(rm.GetResourceAssetDataFromCache("Prefabs/Effects/fx_Prop01"));
    }

    [Fact]
    public void FolderScanNamesEachAssetByItsPathUnderResources()
    {
        // root comes from EngineTest. Each found asset gets a path relative to Resources, with its
        // extension, and a use name without it.
        List<ResourceAssetData> music = AssetDataUtils.SearchAssetAndCreateDefultData(Path.Combine(root, "Resources", "Audios", "Music"));
        Assert.Contains(music, d => d.assetPath == "Audios/Music/mainMusic.wav" && d.useName == "mainMusic");
    }

    [Fact]
    public void SaveFileIsWrittenReadAndDeleted()
    {
        string path = Application.persistentDataPath + "/save/data.txt";
        ResourcesManager.CreateSaveToFile("save/data.txt", "a longer first text", AssetsLoadSaveType.PersistentAssets);
        // The second, shorter write fully replaces the first, with nothing left from the longer
        // text.
        ResourcesManager.CreateSaveToFile("save/data.txt", "one\ntwo", AssetsLoadSaveType.PersistentAssets);
        // Reading drops the newline, so "one\ntwo" comes back as "onetwo".
        Assert.Equal("onetwo", ResourcesManager.LoadSaveFile(path));
        ResourcesManager.DeleteFile("save/data.txt", AssetsLoadSaveType.PersistentAssets);
        Assert.False(File.Exists(path));
    }

    [Fact]
    public void CompareMarksKeptNewAndMissing()
    {
        ResourceAssetData a = new ResourceAssetData { assetPath = "a" }, b = new ResourceAssetData { assetPath = "b" };
        ResourceAssetData localB = new ResourceAssetData { assetPath = "b" }, c = new ResourceAssetData { assetPath = "c" };
        // As traced here, the result follows the second list's order, using the first list's
        // object for a shared path (b is normal, c is New), then appends entries found only in the
        // first list (a is Miss).
        var result = AssetDataUtils.CompareJsonLocalDataToProcess(new List<ResourceAssetData> { a, b }, new List<ResourceAssetData> { localB, c });
        Assert.Equal(new[] { b, c, a }, result);
        Assert.Equal(new[] { DataStyte.normal, DataStyte.New, DataStyte.Miss }, result.ConvertAll(d => d.RefreshDataStyte));
    }
}
