/*
 * Static helpers for lists of asset records. They reconcile a stored JSON list with records
 * scanned from disk, read and write such lists as JSON, and build records by scanning a folder. A
 * list is stored as a MiniJSON array of per-item JsonUtility strings, so loading decodes twice:
 * first the outer array, then each element. Reads go through ResourcesManager.Instance and writes
 * through ResourcesManager.CreateSaveToFile, both chosen by an AssetsLoadSaveType.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;
using GALMETOR.MiniJSON;

#region UnityEngine runtime ExTend
public static class AssetDataUtils
{
    /// <summary>
    /// Local data compare with json data to process what file have changed
    /// </summary>
    /// <param name="jsonData"></param>
    /// <param name="localData"></param>
    /// <returns></returns>
    public static List<ResourceAssetData> CompareJsonLocalDataToProcess(List<ResourceAssetData> jsonData, List<ResourceAssetData> localData)
    {
        // The result holds each local path once: marked normal with the JSON record when jsonData
        // also has that path, otherwise marked New with the local record. JSON-only records
        // follow, marked Miss. Example: json {a,b} and local {b,c} give [b normal (json item), c
        // New, a Miss]. Records are changed in place, and matching uses exact assetPath equality.
        List<ResourceAssetData> newResourceAssetDataList = new List<ResourceAssetData>();

        //new
        foreach (var localItem in localData)
        {
            bool isInLocal = false;
            foreach (var jItem in jsonData)
            {
                if (localItem.assetPath == jItem.assetPath)
                {
                    // The JSON record is kept instead of the local one, so its stored fields carry
                    // over when the path still exists.
                    jItem.RefreshDataStyte = DataStyte.normal;
                    newResourceAssetDataList.Add(jItem);
                    isInLocal = true;
                    break;
                }
            }
            if (!isInLocal)
            {
                //local have not fetch asset item,add it
                newResourceAssetDataList.Add(localItem);
                localItem.RefreshDataStyte = DataStyte.New;
            }
        }

        //miss
        foreach (var item in jsonData)
        {
            bool isHaveInLocal = false;
            foreach (var localItem in localData)
            {
                if (item.assetPath == localItem.assetPath)
                {
                    isHaveInLocal = true;
                    break;
                }
            }
            if (!isHaveInLocal)
            {
                //change style
                newResourceAssetDataList.Add(item);
                item.RefreshDataStyte = DataStyte.Miss;
            }
        }

        return newResourceAssetDataList;
    }

    #region json file load 

    /// <summary>
    /// load json file to AssetData List
    /// </summary>
    public static List<T> LoadJsonFileToAssetData<T>(string jsonFilePath)
    {
        // Uses ResourcesManager's current ResType as the load type.
        return LoadJsonFileToAssetData<T>(jsonFilePath, ResourcesManager.Instance.ResType);
    }
    /// <summary>
    /// load json file to AssetData List
    /// </summary>
    public static List<T> LoadJsonFileToAssetData<T>(string jsonFilePath, AssetsLoadSaveType type)
    {
        //instance
        var resData = ResourcesManager.Instance.LoadResourcesData(type, jsonFilePath);
        // Returns null, not an empty list, when the resource has no data, is not a TextAsset, or
        // has empty text.
        if (resData.MemoryData != null)
        {
            TextAsset asset = resData.MemoryData as TextAsset;
            if (asset == null)
            {
                return null;
            }
            string text = asset.text;
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            return ChangeTextToListClassData<T>(text);

        }
        else
        {
            return null;
        }

    }
    /// <summary>
    /// change json message to list class pro
    /// </summary>
    public static List<T> ChangeTextToListClassData<T>(string Textdata)
    {
        // Never returns null. Empty text, a parse error, or JSON whose root is not an array all
        // give an empty list.
        List<T> dataList = new List<T>();
        if (string.IsNullOrEmpty(Textdata))
        {
            return dataList;
        }
        object obj = null;
        try
        {
            obj = Json.Deserialize(Textdata);
        }
        catch (Exception e)
        {
            // The error is logged and swallowed, obj stays null, and the method returns the empty
            // list below.
            Debug.LogError("Textdata: " + Textdata + "  ---" + e);
        }

        List<object> templist = obj as List<object>;
        if (templist == null)
        {
            return dataList;
        }
        for (int i = 0; i < templist.Count; i++)
        {
            // Each element is turned back into text for JsonUtility, which matches the string
            // elements ListToJson writes for class types.
            T cd = JsonUtility.FromJson<T>(templist[i].ToString());
            dataList.Add(cd);
        }
        return dataList;
    }
    #endregion
    #region save class to json message
    /// <summary>
    /// save a class data to json
    /// </summary>
    public static void SaveAssetDataToJsonFile<T>(T datas, string jsonFilePath, AssetsLoadSaveType resLoadType)
    {
        List<T> dataList = new List<T>();
        // Wraps the single item so the file always holds a JSON array that LoadJsonFileToAssetData
        // can read.
        dataList.Add(datas);

        SaveAssetDataToJsonFile<T>(dataList, jsonFilePath, resLoadType);
    }
    /// <summary>
    /// save a list data to json
    /// </summary>
    public static void SaveAssetDataToJsonFile<T>(List<T> datas, string jsonFilePath, AssetsLoadSaveType resLoadType)
    {
        //instance
        string text = ListToJson(datas);

        ResourcesManager.CreateSaveToFile(jsonFilePath, text, resLoadType);
    }

    public static string ListToJson<T>(List<T> datas)
    {
        List<object> temp = new List<object>();
        //get object type
        Type t = typeof(T);
        //ergodic list
        for (int i = 0; i < datas.Count; i++)
        {
            // Class items are serialised by JsonUtility into strings and stored as string
            // elements, so a list of two objects becomes an array of two JSON strings. Non-class
            // items such as numbers go to MiniJSON directly.
            if (t.IsClass)
            {
                string tempJson = JsonUtility.ToJson(datas[i]);
                temp.Add(tempJson);
            }
            else
            {
                temp.Add(datas[i]);
            }
        }

        string jsonStr = string.Empty;
        jsonStr = Json.Serialize(temp);

        return jsonStr;
    }

    #endregion
    #region scan assetdata from folder
    /// <summary>
    /// search and create data from a folder by type
    /// </summary>
    /// <param name="assetFolderPath">from Assets</param>
    public static List<ResourceAssetData> SearchAssetAndCreateDefultData(string assetFolderPath, Type resType = null)
    {
        List<ResourceAssetData> list = new List<ResourceAssetData>();
        // Scans top-level files only. Splitting on either slash takes the file name from the paths
        // Directory.GetFiles returns on any system, and .meta files are skipped.
        string[] assetsFiles = Directory.GetFiles(assetFolderPath);

        for (int i = 0; i < assetsFiles.Length; i++)
        {
            string[] names = assetsFiles[i].Split('\\', '/');
            string fileName = names[names.Length - 1];
            if (Path.GetExtension(fileName) != null && Path.GetExtension(fileName) == ".meta")
            {
                continue;
            }
            string assetPath = assetFolderPath + "/" + fileName;
            // Trims the path to what follows the Resources segment, keeping the extension.
            // Example: Assets/Resources/UI/Panel.prefab becomes UI/Panel.prefab. A path without a
            // Resources segment is returned unchanged.
            assetPath = CreatePathFromFullPath(assetPath, "Resources", false);

            var resInLocal = ResourcesManager.Instance.LoadResourcesData(AssetsLoadSaveType.ResourcesAssets, assetPath);
            // Files that fail to load are skipped. When resType is given, only assets whose
            // runtime type FullName equals it exactly are kept, so subclasses are excluded.
            if (resInLocal.MemoryData == null)
                continue;

            //override type parma
            if (resType != null && resType.FullName != resInLocal.MemoryData.GetType().FullName)
            {
                continue;
            }

            // id is the index among all directory entries, including skipped ones, so ids can have
            // gaps.
            resInLocal.id = i;
            resInLocal.useName = Path.GetFileNameWithoutExtension(assetPath);
            resInLocal.ResName = fileName;
            resInLocal.assetPath = assetPath;
            list.Add(resInLocal);
        }

        return list;
    }
    /// <summary>
    /// get serere path from some folder to end
    /// </summary>
    /// <param name="fullPath"></param>
    /// <param name="folderName"></param>
    /// <param name="isContentFolderName"></param>
    /// <returns></returns>
    public static string CreatePathFromFullPath(string fullPath, string folderName,bool isContentFolderName)
    {
        // Matches whole path segments only. Example with isContentFolderName true:
        // a/Resources/b/c.txt becomes Resources/b/c.txt. With false it becomes b/c.txt, and a path
        // ending at the folder becomes an empty string.
        string[] s = fullPath.Split('/');
        List<string> slist = new List<string>(s);
        //not have folder Name
        if(!slist.Contains(folderName))
        {
            return fullPath;
        }
        string exportstr = String.Empty;
        bool isActivate = false;
        for (int i = 0; i < s.Length; i++)
        {
            if(s[i] == folderName)
            {
                //export folder Name
                if (isContentFolderName)
                {
                    exportstr = folderName;
                    
                }

                //if content folder Name and not is last item add split '/'
                if (isContentFolderName && i + 1 != s.Length)
                {
                    exportstr += "/";
                }

                //change status
                isActivate = true;

            }else if (isActivate)
            {
                exportstr += s[i];

                //not is last item add split '/'
                if (i + 1 != s.Length)
                {
                    exportstr += "/";
                }
                    
            }

        }

        return exportstr;
    }

    #endregion
}
#endregion
