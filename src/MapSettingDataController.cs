/*
 * A lazily created singleton holding two MapSettingData records, the overall map settings and the
 * level-edit settings. Each is loaded from its own JSON resource on first access and saved back by
 * type.
 */
using UnityEngine;
/// <summary>
/// 地图元素环境基础偏移值 数据
/// </summary>
public class MapSettingDataController
{
    private static MapSettingDataController instance = null;
    private MapSettingData _mapSettingData = new MapSettingData();
    private MapSettingData _mapLevelSettingData = new MapSettingData();
    /// <summary>
    /// The private constructor makes Instance the only way to get the object, so loading happens
    /// before first use.
    /// </summary>
    private MapSettingDataController() { }

    public static MapSettingDataController Instance
    {
        get {
            if (instance == null) {
                instance = new MapSettingDataController();
                instance.LoadMapSettingData();
            }
            return instance;
        }
    }
    public MapSettingData mapSettingData
    {
        get { return _mapSettingData; }
        // Assigning replaces the record, and a later save writes the replacement.
        set { _mapSettingData = value; }
    }
    public MapSettingData mapLevelSettingData
    {
        get { return _mapLevelSettingData; }
        set { _mapLevelSettingData = value; }
    }
    /// <summary>
    /// 加载地图设置信息
    /// </summary>
    public void LoadMapSettingData()
    {
        //地图整体显示数据
        _mapSettingData = LoadFile(Config.mapSettingJsonFileName);
        //地图编辑数据
        _mapLevelSettingData = LoadFile(Config.mapLevelSettingJsonFileName);

    }
    public MapSettingData LoadFile(string jsonFileName)
    {
        string path = PathConfigManager.GetMapSetingJsonFileResourcePath(jsonFileName);
        // The file is read as a list and only its first entry is used, so the file must hold at
        // least one entry.
        return AssetDataUtils.LoadJsonFileToAssetData<MapSettingData>(path)[0];

    }
    /// <summary>
    /// 保存地图设置数据
    /// </summary>
    /// <param name="type">Type.</param>
    public void SaveMapSettingData(MapdataType type)
    {
        string path = string.Empty;
        // Each type writes only its own record; any other MapdataType value writes nothing.
        if (type == MapdataType.simple)
        {
            path = PathConfigManager.GetMapSetingJsonFileResourcePath(Config.mapSettingJsonFileName);
            AssetDataUtils.SaveAssetDataToJsonFile(_mapSettingData, path, AssetsLoadSaveType.ResourcesAssets);
        }
        else if (type == MapdataType.Level)
        {
            path = PathConfigManager.GetMapSetingJsonFileResourcePath(Config.mapLevelSettingJsonFileName);
            AssetDataUtils.SaveAssetDataToJsonFile(_mapLevelSettingData, path, AssetsLoadSaveType.ResourcesAssets);
        }

    }
}
