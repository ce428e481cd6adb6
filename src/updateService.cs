/*
 * Runs the startup resource update, then opens the game scene. Awake reads the version and load
 * type from settings; load type 0 marks the update done at once. Otherwise a coroutine chain first
 * seeds persistent storage from StreamingAssets when the bundled version is newer. It then fetches
 * the server version, switches to the test server when the local version is newer, and on a higher
 * server minor version downloads each file whose MD5 differs. LoadGameRes preloads the asset
 * bundles listed in PreLoadFile.txt. The scene loads only once both UpdateComplet and
 * LogoShowComplet are true.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;
///更新监控脚本
///思路 1. 检查更新，下载文件到 persistenDatapath
///     2.此时持久化文件路径优先于应用程序路径和可写路径下的文件          
public class updateService : MonoBehaviour
{
    /// <summary>
    /// Loading screen driven by the coroutines through showLoading, the progress bar and the status
    /// text.
    /// </summary>
    public updateServiceUI ui;

	#region 属性数据模块

	/// <summary>
	///  本地资源文件版本文件名 
	/// </summary>
	private string stream_versionFilePath = string.Empty;

	/// <summary>
	///  缓存资源文件版本文件名
	/// </summary>
	private string persisten_versionFilePath = string.Empty;

	/// <summary>
	///  远端服务器资源文件版本文件名
	/// </summary>
	private string service_versionFilePath = string.Empty;
	/// <summary>
	/// The server's MD5 list URL is set by IniServerPath; the persistent and StreamingAssets copies
	/// of that list are set by initPath.
	/// </summary>
	private string service_MD5FilePath = string.Empty;
	private string persistent_MD5FilePath = string.Empty;
	private string stream_MD5FilePath = string.Empty;

	/// <summary>
	/// serverVerD holds the version read from the server; streamVerD holds the persistent copy read
	/// in CheckIsChooseTestServer, or the defaults 1.0 when there is none.
	/// </summary>
	private VersionData serverVerD;
	private VersionData streamVerD; 
    /// <summary>
    /// version is the folder name on the server, and urlConfig is the chosen server's base URL for
    /// file downloads.
    /// </summary>
    private string version = string.Empty;
    private string urlConfig = string.Empty;
    /// <summary>
    ///  下载的数据表
    /// </summary>
    List<FileMD5Data> downLoadList = new List<FileMD5Data>(); 

	#endregion

	#region 成员函数
	/// <summary>
	/// Always returns "Android/"; the trailing slash lets it sit directly between the base URL and
	/// the version.
	/// </summary>
	private string platform{
		get{
            string p = "Win";
            p = "Android/";
            return p;
		}
	}

    /// <summary>
    /// Set in Awake; the static IntoGameScene starts its coroutine on this object, so Awake must
    /// have run first.
    /// </summary>
    private static updateService instance = null;
	void Awake()
	{
        instance = this;
        Debug.Log(Application.persistentDataPath);

        // ResourceLoadType is unboxed with (int), so it must be stored as an int.
        version = Singleton<SettingConfigController>.Instance.GetData("Versions").GetValue().ToString();
        Debug.Log("version:" + version);
        object resType = Singleton<SettingConfigController>.Instance.GetData("ResourceLoadType").GetValue();
        // Load type 0 skips the whole update, and its setter already loads the scene if the logo
        // has finished.
        if ((int)resType == 0)
        {
            Debug.Log("resType:" + resType);
            UpdateComplet = true;
            return;
        }
        Debug.Log("Game Version : " + version);
        
        SDKManager.Instance.LogEvent("loading界面","");
        // Paths must exist before AwakeCoroutine reads them; the production server is chosen first
        // and may be switched later.
        initPath();
        IniServerPath(false);
        StartCoroutine(AwakeCoroutine());

    }

    /// <summary>
    /// Both branches build the same two URLs from different config tables: base B, "Android/" and
    /// version "2" give B + "Android/2/" + the file name.
    /// </summary>
    void IniServerPath(bool isTestServer)
    {
        if (isTestServer)
        {   
            List<TestServerURLConfig> cfgs = ConfigDataManager.GetConfig<TestServerURLConfig>();
            TestServerURLConfig cfg = GALMETOR.Utils.GetItemFromFieldValue<TestServerURLConfig>(cfgs, "key", "fileService");
            urlConfig = cfg.URL;
            service_versionFilePath = cfg.URL + platform + version + "/" + Config.versionFileName;
            service_MD5FilePath = cfg.URL + platform + version + "/" + Config.MD5InfoDataFileName;
        }
        else
        {
            List<ServerURLConfig> cfgs = ConfigDataManager.GetConfig<ServerURLConfig>();
            ServerURLConfig cfg = GALMETOR.Utils.GetItemFromFieldValue<ServerURLConfig>(cfgs, "key", "fileService");
            urlConfig = cfg.URL;
            service_versionFilePath = cfg.URL + platform + version + "/" + Config.versionFileName;
            service_MD5FilePath = cfg.URL + platform + version + "/" + Config.MD5InfoDataFileName;
        }
    }


	private void initPath(){ 
	    // Each file exists in two places: the bundled StreamingAssets copy and the writable
	    // persistentDataPath copy that updates overwrite.
	    stream_versionFilePath = Application.streamingAssetsPath + "/" + Config.versionFileName;
        stream_MD5FilePath = Application.streamingAssetsPath + "/" + Config.MD5InfoDataFileName;
        persisten_versionFilePath = Application.persistentDataPath + "/" + Config.versionFileName;
        persistent_MD5FilePath = Application.persistentDataPath + "/" + Config.MD5InfoDataFileName;
	}

	private List<T> GetContentFromTextFile<T> (string path) {
                string cont = Util.readTextFile(path);
                return AssetDataUtils.ChangeTextToListClassData<T>(cont);
    }

    IEnumerator AwakeCoroutine()
    {
            // StreamingAssets is read through WWW because on Android it sits inside the package,
            // where plain file APIs cannot reach it.
            WWW www = new WWW(stream_versionFilePath);
		Debug.Log (stream_versionFilePath);
            yield return www;
            Debug.Log("获取Stream下版本文件: " + www.text + "www.error : " + www.error);
            if (www.error != null && www.error != string.Empty)
            {
                Debug.LogError(www.error);
            }
            List<VersionData> persVD = GetContentFromTextFile<VersionData>(persisten_versionFilePath);
            List<VersionData> streamVD = AssetDataUtils.ChangeTextToListClassData<VersionData>(www.text);
            // Reseeds when there is no persistent version or the bundled one is newer: persistent
            // 1.3 against bundled 2.0 reseeds, while persistent 2.1 against bundled 2.0 keeps the
            // downloaded files.
            if (persVD.Count == 0 || (streamVD.Count != 0 && (persVD[0].Version_large < streamVD[0].Version_large || (persVD[0].Version_large == streamVD[0].Version_large && persVD[0].Version_tiny < streamVD[0].Version_tiny))))
            {
				// Must run before the copies below, because it reads the persistent MD5 list to
				// find which downloaded files to delete.
				DeleteUpdateFile();
                // Each yield waits for one copy to finish, so the three files are written in
                // order.
                yield return StartCoroutine(CopyFileFromStreamingToPersistent(stream_versionFilePath, persisten_versionFilePath));
                yield return StartCoroutine(CopyFileFromStreamingToPersistent(stream_MD5FilePath, persistent_MD5FilePath));
                yield return StartCoroutine(CopyFileFromStreamingToPersistent(Application.streamingAssetsPath + "/PreLoadFile.txt", Application.persistentDataPath + "/PreLoadFile.txt"));
            }
            
            // Not awaited: this coroutine ends here and the chain continues in
            // CheckIsChooseTestServer.
            StartCoroutine(CheckIsChooseTestServer());

	}
    IEnumerator CopyFileFromStreamingToPersistent(string StramPath, string PersistentPath)
    {
        // Creates the destination folder if it is missing before the bytes are written.
        string newPathDir = Path.GetDirectoryName(PersistentPath);
        if (!Directory.Exists(newPathDir))
        {
            Directory.CreateDirectory(newPathDir);
        }
        WWW www = new WWW(StramPath);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("copy : " + www.error);
        }
        Util.CreateFile(PersistentPath, www.bytes);
    }
    /// <summary>
    /// 检测是否用测试服务器
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckIsChooseTestServer()
    {
        ui.showLoading();
        // The test-server flag is cleared on every start and set again only by the comparison
        // below; CompareVersion reads it back.
        PlayerPrefs.SetInt("UserTestServer", 0);
        WWW www = new WWW(service_versionFilePath);
        Debug.Log("检测是否进入测试服务器———————— ");
        Debug.Log("服务器获取版本文件 ：" + service_versionFilePath);
        yield return www;
        Debug.Log("服务器 : " + www.text + "www.error : " + www.error);
        // If the server cannot be reached, updating is skipped and the game loads with the local
        // files.
        if (www.error != null && www.error != string.Empty)
        {
            Debug.LogError(www.error);
            IntoMainScence();
            yield break;
        }
        List<VersionData> serverVD = AssetDataUtils.ChangeTextToListClassData<VersionData>(www.text);
        // Only the first row of the parsed version file is used.
        serverVerD = serverVD[0];
        List<VersionData> persVD = GetContentFromTextFile<VersionData>(persisten_versionFilePath);
        streamVerD = persVD.Count != 0 ? persVD[0] : new VersionData();
        if (persVD.Count != 0)
        {
            // If the local version is newer than the server's, for example local 2.3 against
            // server 2.1, urlConfig and both server paths switch to the test server's fileService
            // entry.
            if (streamVerD.Version_large > serverVerD.Version_large
                || (streamVerD.Version_large == serverVerD.Version_large && streamVerD.Version_tiny > serverVerD.Version_tiny))
            {
                Debug.Log("本地版本较大，进入测试服务器 ");
                PlayerPrefs.SetInt("UserTestServer", 1);
                IniServerPath(true);
            }
        }
        StartCoroutine(CompareVersion());
    }
	IEnumerator CompareVersion()
	{
        ui.showLoading();
		// After a switch, the version is fetched again from the test server; otherwise the
		// serverVerD fetched earlier is reused.
		if (PlayerPrefs.GetInt ("UserTestServer",0) == 1) {
            WWW www = new WWW(service_versionFilePath);
            Debug.Log("服务器获取版本文件 ：" + service_versionFilePath);
            yield return www;
            Debug.Log("www.text: " + www.text + "www.error : " + www.error);
            if (www.error != null && www.error != string.Empty)
            {
                Debug.LogError(www.error);
                IntoMainScence();
                yield break;
            }

            List<VersionData> serverVD = AssetDataUtils.ChangeTextToListClassData<VersionData>(www.text);
            Debug.Log("Server路径 Ver ： " + (serverVD.Count > 0 ? JsonUtility.ToJson(serverVD[0]) : string.Empty));
            serverVerD = serverVD[0];
        }
		// Only a higher minor version within the same major version downloads files. Local 2.1
		// against server 2.4 updates; local 2.1 against server 3.0 and local 2.4 against server
		// 2.1 both load directly.
		if (streamVerD.Version_large < serverVerD.Version_large) {
			//need network update;
			IntoMainScence ();
		}
		else if (streamVerD.Version_large == serverVerD.Version_large && streamVerD.Version_tiny < serverVerD.Version_tiny) {
			//update
            Debug.Log ("服务器小版本比较大，更新文件");
			StartCoroutine(updateFiles ());
		}
		else {
			Debug.Log("无需更新，直接进入游戏");
			IntoMainScence ();
		}
	}

    IEnumerator updateFiles()
    {
        WWW www = new WWW(service_MD5FilePath);
        Debug.Log("服务器获取MD5文件 ：" + service_MD5FilePath);
        yield return www;
        if (www.error != null && www.error != string.Empty)
        {
            Debug.LogError("www.text: " + www.text + "www.error : " + www.error);
            IntoMainScence();
            yield break;
        }
        Debug.Log("MD5: " + www.text);
        //服务器的MD5文件
        List<FileMD5Data> serverMD5 = AssetDataUtils.ChangeTextToListClassData<FileMD5Data>(www.text);
        // The local list comes from persistent storage, which AwakeCoroutine seeded from
        // StreamingAssets when it needed to.
        List<FileMD5Data> perMD5 = GetContentFromTextFile<FileMD5Data>(persistent_MD5FilePath);
        //对比MD5表
        bool isFinded = false;   //服务器文件列表 在本地列表中没有找到
        // A server file is queued when no local entry has its path or when the matching entry's
        // MD5 differs; files listed only locally are left alone. Equals compares both strings
        // exactly and is case-sensitive.
        for (int i = 0; i < serverMD5.Count; i++)
        {
            FileMD5Data serviceDataTmp = serverMD5[i];
            isFinded = false;
            for (int j = 0; j < perMD5.Count; j++)
            {
                FileMD5Data localDataTmp = perMD5[j];
                //待下载文件  在本地存在但是MD5码不同
                if (serviceDataTmp.filePath.Equals(localDataTmp.filePath))
                {
                    isFinded = true;
                    if (!serviceDataTmp.fileMD5.Equals(localDataTmp.fileMD5))
                    {
                        downLoadList.Add(serviceDataTmp);
                        Debug.Log("update: " + serviceDataTmp.filePath);
                    }
                }
            }
            //待下载文件  在本地没有找到
            if (!isFinded)
            {
                downLoadList.Add(serviceDataTmp);
            }
        }
        //待资源下载的列表个数
        Debug.Log("downLoadList.count :" + downLoadList.Count);
        StartCoroutine(startDownLoad(serverMD5));
    }
    /// <summary>
    /// 下载需要更新的资源
    /// </summary>
    /// <returns></returns>
    IEnumerator startDownLoad(List<FileMD5Data> serverMD5)
    {
        bool isAllDownLoaded = true;
        ui.updateProgressbar(1, downLoadList.Count);
        ui.ShowProgressStateText("Updating...");
        Debug.Log("下载服务器文件到本地");
        for (int i = 0; i < downLoadList.Count; i++)
        {
            // Each URL is base + platform + version + "/" + relative path, the same folder as the
            // version and MD5 files.
            WWW www = new WWW(urlConfig + platform + version + "/" + downLoadList[i].filePath);
            yield return www;
            // A failed download marks the pass incomplete, but the loop still goes on to the
            // remaining files.
            if (www.error != null && www.error != string.Empty)
            {
                Debug.LogError("下载出错！ " + urlConfig + platform + downLoadList[i].filePath + " " + www.error);
                isAllDownLoaded = false;
            }
            else if (!IsInsidePersistentPath(downLoadList[i].filePath))
            {
                Debug.LogError("文件路径无效！ " + downLoadList[i].filePath);
            }
            else
            {
                Debug.Log("下载成功！ " + urlConfig + platform + downLoadList[i].filePath);
                Util.CreateFile(Application.persistentDataPath + "/" + downLoadList[i].filePath, www.bytes);
            }
            ui.updateProgressbar(i + 1, downLoadList.Count);
        }
        //全部下载成功后 更新本地MD5库 并保存服务器上的最新版本号
        if (isAllDownLoaded)
        {
            AssetDataUtils.SaveAssetDataToJsonFile<FileMD5Data>(serverMD5, Config.MD5InfoDataFileName, AssetsLoadSaveType.PersistentAssets);
            AssetDataUtils.SaveAssetDataToJsonFile<VersionData>(serverVerD, Config.versionFileName, AssetsLoadSaveType.PersistentAssets);
        }

        // Runs whether or not the update succeeded.
        IntoMainScence();

    }
    #endregion


    void IntoMainScence()
    {
        // Stops whichever update step called this so no later step runs, then starts LoadGameRes
        // by name.
        StopAllCoroutines();
        StartCoroutine("LoadGameRes");
    }
    /// <summary>
    /// 此处修改预加载路径
    /// </summary>
    /// <returns></returns>
    IEnumerator LoadGameRes()
    {
        ConfigDataManager.ReleaseAll();
        ui.ShowProgressStateText("Loading...");
        string path = Application.persistentDataPath + "/PreLoadFile.txt";
        // Without a persistent PreLoadFile.txt nothing is preloaded and loading goes straight to
        // completion.
        if (File.Exists(path))
        {
            List<FileMD5Data> perMD5 = GetContentFromTextFile<FileMD5Data>(path);
            Debug.Log("表总数:" + perMD5.Count);
            for (int i = 0; i < perMD5.Count; i++)
            {
                // Only .assetbundle entries are requested, yet the progress total counts every
                // entry: with 10 entries and 8 pending loads, progress starts at 2 of 10.
                if (Path.GetExtension(perMD5[i].filePath) == ".assetbundle")
                {
                    ResourcesManager.Instance.LoadResourcesDataAsync(perMD5[i].filePath, null);
                }
            }

            yield return new WaitForEndOfFrame();
            // Polls once per frame until ResidueResLoadCount reaches 0.
            while (ResourcesManager.Instance.ResidueResLoadCount > 0)
            {
                ui.updateProgressbar(perMD5.Count - ResourcesManager.Instance.ResidueResLoadCount, perMD5.Count);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();

            Debug.Log("资源缓存总数:" + ResourcesManager.Instance.ResCacheDicCount);
            Debug.Log("表总数:" + perMD5.Count);
        }
        ui.showLoading();
        yield return new WaitForEndOfFrame();
        Debug.Log("进入游戏");
        // Setting the property rather than the field also tries to enter the game scene.
        UpdateComplet = true;
    }


    /// <summary>
    /// Each setter stores its flag and calls IntoGameScene, so whichever of update and logo
    /// finishes last starts the scene load.
    /// </summary>
    public static bool UpdateComplet
    {
        set { updateComplet = value; IntoGameScene(); }
        get { return updateComplet; }
    }
    public static bool LogoShowComplet
    {
        set { logoShowComplet = value; IntoGameScene(); }
        get { return logoShowComplet; }
    }


    public static void IntoGameScene()
    {
        if (UpdateComplet && LogoShowComplet)
        {
            instance.StartCoroutine(LoadGameScene());
        }
    }
    private static bool updateComplet;
    private static bool logoShowComplet;

    /// <summary>
    /// Yielding the async operation keeps this coroutine alive until the scene named "game" has
    /// loaded.
    /// </summary>
    private static IEnumerator LoadGameScene() {;
        yield return SceneManager.LoadSceneAsync("game");
	}

	/// <summary>
	/// 删除更新的文件
	/// </summary>
	void DeleteUpdateFile()
	{
		// An empty list deletes nothing, and only entries that resolve inside persistentDataPath
		// are passed to DeleteFile.
		List<FileMD5Data> perMD5 = GetContentFromTextFile<FileMD5Data>(persistent_MD5FilePath);
		if (perMD5.Count == 0) {
			return;
		}
		for (int i = 0; i < perMD5.Count; i++) {
			if (!IsInsidePersistentPath (perMD5 [i].filePath)) {
				continue;
			}
			ResourcesManager.DeleteFile (perMD5 [i].filePath, AssetsLoadSaveType.PersistentAssets);
		}
	}

	/// <summary>
	/// The base path gets a trailing separator so that a sibling folder whose name merely begins
	/// with the same text fails the prefix test. With base /p/app, "a/b" resolves to /p/app/a/b and
	/// passes, while "../x" resolves to /p/x and fails; the comparison is ordinal and
	/// case-sensitive.
	/// </summary>
	private static bool IsInsidePersistentPath(string relativePath)
	{
		if (string.IsNullOrEmpty(relativePath)) {
			return false;
		}
		string basePath = Path.GetFullPath(Application.persistentDataPath)
			.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string fullPath = Path.GetFullPath(Application.persistentDataPath + "/" + relativePath);
		return fullPath.StartsWith(basePath, StringComparison.Ordinal);
	}
}

/// <summary>
/// 版本文件
/// </summary>
[Serializable]
public class VersionData{
	/// <summary>
	/// large is compared first and tiny only when large is equal; the defaults make a missing
	/// version count as 1.0.
	/// </summary>
	public int Version_large = 1;
	public int Version_tiny = 0;
}
[Serializable]
public class FileMD5Data{
	/// <summary>
	/// filePath is relative to the version folder on the server and to persistentDataPath locally,
	/// and fileMD5 is compared as plain text.
	/// </summary>
	public string filePath;
	public string fileMD5;

	public FileMD5Data(){}
	public FileMD5Data(string filePath,string fileMD5){
		this.filePath = filePath;
		this.fileMD5 = fileMD5;
	}
}
