/*
 * Keeps the endless-mode level index in a static list grouped by difficulty, and loads and saves
 * it as one JSON text file. Each level's map model sits in a folder per difficulty beside that
 * file. CreateMapModelInfo adds a new index entry and returns an empty model with the matching ID,
 * and SaveEndlessMapModelData writes a model to that same path layout. GetMapModelInfo finds an
 * entry and loads its model once, keeping it on the entry. Every method overwrites the shared
 * static path field before using it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EndlessMapController
{
    public static List<EndlessMapSimpleData> dataList = new List<EndlessMapSimpleData>();
    static string path;
    /// <summary>
    /// 加载无尽模式 地图简单信息数据
    /// </summary>
    public static void LoadEndlessMapSimpleData()
    {
        //路径 类名 方法名
        path = PathManager.GetOriginalPathData("EndlessMapSimpleData") + "/EndlessMapSimpleData.txt";
        // Replaces the whole list, so entries added by CreateMapModelInfo and not yet saved are
        // dropped.
        dataList = AssetDataUtils.LoadJsonFileToAssetData<EndlessMapSimpleData>(path);
    }
    /// <summary>
    /// 保存无尽模式 地图简单信息数据
    /// </summary>
    public static void SaveEndlessMapSimpleData()
    {
        //路径 类名 方法名
        path = PathManager.GetOriginalPathData("EndlessMapSimpleData") + "/EndlessMapSimpleData.txt";
        AssetDataUtils.SaveAssetDataToJsonFile(dataList, path, AssetsLoadSaveType.ResourcesAssets);
    }
    public static void SaveEndlessMapModelData(EndlessMapSimpleData simpData,MapModelInfo modelData)
    {
        //路径 类名 方法名
        path = PathManager.GetOriginalPathData("EndlessMapSimpleData");
        // The layout is base/difficulty/mapID.txt: difficulty 2 and map 5 give base/2/5.txt, the
        // same path CreateMapModelInfo stored for that entry.
        string saveModelPath = path + "/" + simpData.difficultyLevel + "/" + modelData.mapID + ".txt";
        AssetDataUtils.SaveAssetDataToJsonFile(modelData, saveModelPath, AssetsLoadSaveType.ResourcesAssets);
    }

    public static MapModelInfo CreateMapModelInfo(EndlessMapSimpleData simpData)
    {
        MapModelInfo info = new MapModelInfo();
        LevelSimpleData simpleData = new LevelSimpleData();
        // With no entries the new ID stays 0. Otherwise it is the last entry's ID plus one, so a
        // last ID of 4 gives 5; IDs follow the last entry, not the largest.
        if (simpData.mapModelInfos.Count > 0) {
            simpleData.levelID = simpData.mapModelInfos[simpData.mapModelInfos.Count - 1].levelID + 1;
        }
        info.mapID = simpleData.levelID;
        path = PathManager.GetOriginalPathData("EndlessMapSimpleData");
        string newModelPath = path + "/" + simpData.difficultyLevel + "/" + simpleData.levelID +".txt";
        simpleData.path = newModelPath;
        // The entry is added only in memory; the index file changes when SaveEndlessMapSimpleData
        // runs.
        simpData.mapModelInfos.Add(simpleData);
        return info;
    }
    /// <summary>
    /// 获取无尽模式某个难度下 指定关卡的简单数据
    /// </summary>
    /// <returns>The level simple data.</returns>
    /// <param name="difficultyLevel">Difficulty level.</param>
    /// <param name="mapID">Map I.</param>
    public static LevelSimpleData GetLevelSimpleData(int difficultyLevel,int mapID) {
        LevelSimpleData level = null;
        // Searches every group with the matching difficulty and returns the first level with that
        // ID, or null when none matches.
        for (int i = 0; i < dataList.Count; i++) {
            if (dataList[i].difficultyLevel == difficultyLevel) {
                EndlessMapSimpleData eData = dataList[i];
                for (int j = 0; j < eData.mapModelInfos.Count; j++) {
                    if (eData.mapModelInfos[j].levelID == mapID) {
                        level = eData.mapModelInfos[j];
                        return level;
                    }
                }
            }
        }
        return level;
    }

    public static MapModelInfo GetMapModelInfo(int difficultyLevel,int mapID) {
        MapModelInfo modelData = null;
        LevelSimpleData level = GetLevelSimpleData( difficultyLevel,  mapID);
        //如果有缓存
        if (level.tempCatchData == null)
        {
            // The first call loads the model through MapUtils and stores it on the entry. Later
            // calls return that same object, so edits to it last until the list is reloaded.
            modelData = MapUtils.GetMapModelData<MapModelInfo>(level);
            level.tempCatchData = modelData;
        }
        else {
            return level.tempCatchData;
        }
       
        return modelData;
    }
}
