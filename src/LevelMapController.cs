/*
 * A lazily created singleton that loads the level index for the two shown map types, each from its
 * own JSON file, into a dictionary keyed by map type, and saves them back the same way. Lookups
 * find a level entry by ID. They read its map model from the entry's path on every call, with no
 * caching. SaveMapLevelData writes a model back to that path.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelMapController {

    private static LevelMapController instance = null;
    public static LevelMapController Instance {
        get {
            if (instance == null) {
                instance = new LevelMapController();
                // Loading here means every caller of Instance gets both lists already filled.
                instance.LoadLevelSimpleData();
            }
            return instance;
        }
    }
    public Dictionary<LevelMapType,List<LevelSimpleData>> simpleDataList = new Dictionary<LevelMapType, List<LevelSimpleData>>();
    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so this runs once per instance; the
    /// Instance getter takes care of that.
    /// </summary>
    public void LoadLevelSimpleData() {
        string name = "LevelSimpleData_" + LevelMapType.TraditionalForest;
        string path = PathManager.GetOriginalPathData(name);
        simpleDataList.Add(LevelMapType.TraditionalForest ,AssetDataUtils.LoadJsonFileToAssetData<LevelSimpleData>(path));
        name = "LevelSimpleData_" + LevelMapType.HallowmasType;
        path = PathManager.GetOriginalPathData(name);
        simpleDataList.Add(LevelMapType.HallowmasType, AssetDataUtils.LoadJsonFileToAssetData<LevelSimpleData>(path));
    }
    public void SaveLevelSimpleData() {
        string name = "LevelSimpleData_" + LevelMapType.TraditionalForest;
        string path = PathManager.GetOriginalPathData(name);
        AssetDataUtils.SaveAssetDataToJsonFile(simpleDataList[LevelMapType.TraditionalForest], path, AssetsLoadSaveType.ResourcesAssets);
        name = "LevelSimpleData_" + LevelMapType.HallowmasType;
        path = PathManager.GetOriginalPathData(name);
        AssetDataUtils.SaveAssetDataToJsonFile(simpleDataList[LevelMapType.HallowmasType], path, AssetsLoadSaveType.ResourcesAssets);
    }

    public LevelSimpleData GetLevelSimpleData(LevelMapType mtype ,int levelID)
    {
        // The indexer throws for a map type that was not loaded; an unknown level ID gives null.
        for (int i = 0; i < simpleDataList[mtype].Count; i++) {
            if (simpleDataList[mtype][i].levelID == levelID) {
                return simpleDataList[mtype][i];
            }
        }
        return null;
    }
    public LevelMapModelInfo GetMapLevelData(LevelMapType mtype, int levelID) {
        LevelSimpleData sdata = GetLevelSimpleData(mtype, levelID);
        if (sdata == null) {
            return null;
        }
        return MapUtils.GetMapModelData<LevelMapModelInfo>(sdata);
    }
    public void SaveMapLevelData(LevelSimpleData sd,LevelMapModelInfo minfo) {
        AssetDataUtils.SaveAssetDataToJsonFile(minfo, sd.path, AssetsLoadSaveType.ResourcesAssets);
    }
  
}
