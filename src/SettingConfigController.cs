/*
 * A singleton that loads the global settings list from the GlobalSettingConfig resource when it is
 * built. It writes the list back as JSON into the project's asset folder and finds entries by
 * their valueName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SettingConfigController : Singleton<SettingConfigController>
{
    private List<BaseValue> datas = new List<BaseValue>();
    /// <summary>
    /// The save path is relative to Application.dataPath and points at the same Resources file that
    /// LoadData loads by name.
    /// </summary>
    private string path = "Custom/Scripts/Frame/GlobalGameSetting/Resources/GlobalSettingConfig.json";

    public SettingConfigController()
    {
        datas = LoadData();
    }

    public List<BaseValue> Datas
    {
        get { return datas; }
        set { datas = value; }
    }

    public List<BaseValue> LoadData()
    {
        UnityEngine.Object data = Resources.Load("GlobalSettingConfig");
        TextAsset textAsset = (TextAsset)data;
        // A missing or empty asset gives an empty list instead of null, so Datas is never null
        // after construction.
        if (textAsset == null)
        {
            return new List<BaseValue>();
        }
        var jsonStr = textAsset.text;
        if (jsonStr == string.Empty)
        {
            return new List<BaseValue>();
        }
        var datalist = AssetDataUtils.ChangeTextToListClassData<BaseValue>(jsonStr);
        return datalist;
    }

    public void SaveData()
    {
        var jsonStr = AssetDataUtils.ListToJson(datas);
        string writePath = Application.dataPath + "/" + path;
        ResourcesManager.CreateSaveToFile(writePath, jsonStr);
    }


    public BaseValue GetData(string name)
    {
        return GALMETOR.Utils.GetItemFromFieldValue(datas, "valueName", name);
    }
}
