/*
 * Holds the player's level progress for each map type and the rules for changing it. Each list is
 * kept so that an entry's index equals its levelID. Loading sorts the saved entries, pads the list
 * with locked entries up to the level count from LevelMapController, and unlocks level 0. The
 * unlock methods find the highest unlocked level and open the next one by star total or diamond
 * balance. The replace and merge methods accept new data only when it unlocks a level, passes it
 * for the first time or beats the old time. Saving writes only unlocked entries, one file per map
 * type.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]  
public class PlayerLevelData
{
    private LevelHighScorePlayer levelHighScorePlayer;
    public const int starNumEveryLevel = 3;   // 每关可能获得的星星数量
    // 解锁的关卡
    public int unLockLevel;

    // 玩家拥有的关卡数据 key 地图类型 value 该地图的关卡数据列表
    public Dictionary<LevelMapType, List<LevelData>> playerlevelMes = new Dictionary<LevelMapType, List<LevelData>>();
    public LevelHighScorePlayer LevelHighScorePlayer
    {
        get { return levelHighScorePlayer; }
        set
        {
            levelHighScorePlayer = value;
            // The event is sent on every set, even when the value does not change.
            GlobalEvent.DispatchEvent(EventEnum.UpdateLevelHighScorePlayer, levelHighScorePlayer);
        }
    }
    //获取玩家当前获取星星的总数量
    public int GetPlayerHaveStarNumber(LevelMapType mtype)
    {
        int PlayerHaveStarNumber = 0;
        // Adds up the stars of every entry, locked ones included; for example, entries with 3, 2
        // and 0 stars give 5.
        for (int i = 0; i < playerlevelMes[mtype].Count; i++)
        {
            PlayerHaveStarNumber += playerlevelMes[mtype][i].getStarNum;
        }
        return PlayerHaveStarNumber;
    }
    //获取已经存在的全部星星
    public int GetAllStarNumber(LevelMapType mtype)
    {
        // The most stars possible, for example 60 for 20 levels.
        return starNumEveryLevel * playerlevelMes[mtype].Count;
    }
    public bool ReplacePlayerLevelData(LevelMapType mtype, LevelData data)
    {
        for (int i = 0; i < playerlevelMes[mtype].Count; i++) {
            if (playerlevelMes[mtype][i].levelID == data.levelID) {
                LevelData oldData = playerlevelMes[mtype][i];
                // && binds tighter than ||, so the new data wins if it unlocks the level, passes
                // it for the first time, or passes it faster, for example 35 against an old 40.
                if (oldData.isLock && !data.isLock || !oldData.isPass && data.isPass || oldData.isPass && data.isPass && oldData.useTime > data.useTime) {
                    playerlevelMes[mtype][i] = data;
                    return true;
                }
                return false;
            }
        }
        // Returns false only when a matching entry is kept. With no matching ID nothing is added,
        // and the result is still true.
        return true;
    }
    // 判断新数据是否可以替换旧数据
    public bool CanReplaceLevelData(LevelData oldOne, LevelData newOne)
    {
        // Identical data counts as replaceable, so MixLevelDatas does not keep it; data with a
        // different ID never does.
        if (oldOne.EqualsTo(newOne)) {
            return true;
        }
        if (oldOne.levelID == newOne.levelID) {
            if (oldOne.isLock && !newOne.isLock || !oldOne.isPass && newOne.isPass || oldOne.isPass && newOne.isPass && oldOne.useTime > newOne.useTime) {
                return true;
            }
        }
        return false;
    }
    public LevelData GetLevelDataFromLists(List<LevelData> lsits, int levelID)
    {
        for (int i = 0; i < lsits.Count; i++) {
            if (lsits[i].levelID == levelID) {
                return lsits[i];
            }
        }
        return null;
    }
     // 如果解锁通过当前关卡  才能解锁下一关的方法
            // 进入下一关前 判断当前关卡是否通过  未通过不能进入下一关
    public LevelData UnlockNextLevelUseStarNumber(LevelMapType mtype)
    {
        LevelData topLevelData = GetUnlockTopLevelData(mtype);
        // Lists are indexed by levelID, so the next level's ID is also its index.
        int levelID = topLevelData.levelID + 1;
        LevelData nextLevelData = GetLevelDataFromLists(playerlevelMes[mtype], levelID);
        LevelMapModelInfo minfo = LevelMapController.Instance.GetMapLevelData(mtype, levelID);
        if (nextLevelData != null && minfo != null) {
            // Stars are only counted here, not spent. For example, with level 2 passed, 7 stars
            // and 6 required, level 3 opens with its pass flag and stars reset.
            if (levelID < playerlevelMes[mtype].Count && topLevelData.isPass && GetPlayerHaveStarNumber(mtype) >= minfo.unLockStarNumber) {
                playerlevelMes[mtype][levelID].isLock = false;
                playerlevelMes[mtype][levelID].isPass = false;
                playerlevelMes[mtype][levelID].getStarNum = 0;
                return playerlevelMes[mtype][levelID];
            }
        }
        return null;
    }
    public LevelData UnlockNextLevelUseDiamond(LevelMapType mtype,int diamondNumber)
    {
        LevelData topLevelData = GetUnlockTopLevelData(mtype);
        int levelID = topLevelData.levelID + 1;
        LevelData nextLevelData = GetLevelDataFromLists(playerlevelMes[mtype], levelID);
        if (nextLevelData != null) { 
            // Only checks the diamond balance; this method does not change UserData.DiamondNumber.
            if (topLevelData.isPass && UserData.DiamondNumber >= diamondNumber) {
                playerlevelMes[mtype][levelID].isLock = false;
                playerlevelMes[mtype][levelID].isPass = false;
                playerlevelMes[mtype][levelID].getStarNum = 0;
                return playerlevelMes[mtype][levelID];
            }
        }
        return null;
    }
    public LevelData GetUnlockTopLevelData(LevelMapType mtype)
    {
        int levelID = 0;
        // With no unlocked entry the ID stays 0. The result is read by index, so unlocked levels 0
        // to 2 return entry 2.
        for (int i = 0; i < playerlevelMes[mtype].Count; i++) {
            LevelData data = playerlevelMes[mtype][i];
            if (!data.isLock)  {
                if (data.levelID >= levelID)
                {
                    levelID = data.levelID;
                }
            }
        }

        return playerlevelMes[mtype][levelID];
    }
    
    public void GetAllPlayerLevelData(LevelMapType mtype)
    {
        List<LevelData> dataList = new List<LevelData>();
        int leng = LevelMapController.Instance.simpleDataList[mtype].Count;
        for (int j = 0; j < leng; j++) {
            LevelData levelData = new LevelData();
            levelData.levelID = j;
            levelData.isLock = true;
            levelData.isPass = false;
            levelData.getStarNum = 0;
            dataList.Add(levelData);
        }
        // Assumes the saved entries are levels 0 to n-1 in order. For example, with 10 levels and
        // levels 0 to 2 saved, the first three placeholders are removed and the saved entries take
        // their places, giving IDs 0 to 9.
        dataList.RemoveRange(0, playerlevelMes[mtype].Count);
        dataList.InsertRange(0, playerlevelMes[mtype]);
            playerlevelMes[mtype] = dataList;
    }
    // 合并关卡数据 返回不能被替换的数据
    public List<LevelData> MixLevelDatas(List<LevelData> allList, List<LevelData> otherDatas)
    {
        List<LevelData> keepList = new List<LevelData>();
        for (int i = 0; i < allList.Count; i++) {
            bool isFound = false;
            for (int j = 0; j < otherDatas.Count; j++) {
                if (allList[i].levelID == otherDatas[j].levelID) {
                    isFound = true;
                    if (CanReplaceLevelData(allList[i], otherDatas[j])) {
                        // allList is changed in place. The returned list holds the old entries
                        // that were not replaced, including those with no match in otherDatas.
                        // Only the first match for each ID is used.
                        allList[i] = otherDatas[j];
                    }
                    else {
                        keepList.Add(allList[i]);
                    }
                    break;
                }
            }
            if (!isFound) {
                keepList.Add(allList[i]);
            }
        }
        return keepList;
    }
    public void SavePlayerLevelDataToLocal()
    {
        IEnumerator<KeyValuePair<LevelMapType, List<LevelData>>> enumerator = playerlevelMes.GetEnumerator();
        while (enumerator.MoveNext()) {
            KeyValuePair<LevelMapType, List<LevelData>> keyValuePair = enumerator.Current;
            string path = PathConfigManager.GetPlayerMapLevelDataJsonFilePath("player") + "_" + keyValuePair.Key;
            List<LevelData> unlockedList = new List<LevelData>();
            //保存关卡解锁状态
            for (int i = 0; i < keyValuePair.Value.Count; i++) {
                // Locked entries are rebuilt as placeholders on load, so only unlocked ones are
                // written.
                if (keyValuePair.Value[i] != null && !keyValuePair.Value[i].isLock) {
                    unlockedList.Add(keyValuePair.Value[i]);
                }
            }
            unlockedList.Sort();
            AssetDataUtils.SaveAssetDataToJsonFile(unlockedList, path, AssetsLoadSaveType.PersistentAssets);
        }
    }
    //从本地加载用户等级数据
    public void LoadPlayerLevelDataFromLocal()
    {
        // Cleared first because Dictionary.Add below throws on a key that is already present.
        playerlevelMes.Clear();
        List<LevelMapType> typeList = new List<LevelMapType>();
        typeList.Add(LevelMapType.TraditionalForest);
        typeList.Add(LevelMapType.HallowmasType);

        for (int type = 0; type < typeList.Count; type++) {
            string filePath = PathConfigManager.GetPlayerMapLevelDataJsonFilePath("player") + "_" + typeList[type];
            // Uses the same base name and map-type suffix as the save, under
            // Application.persistentDataPath.
            filePath = Application.persistentDataPath + "/" + filePath;
            string text = ResourcesManager.LoadSaveFile(filePath);
            List<LevelData> levelDataList = AssetDataUtils.ChangeTextToListClassData<LevelData>(text);
            levelDataList.Sort();
            playerlevelMes.Add(typeList[type], levelDataList);
            GetAllPlayerLevelData(typeList[type]);
            LevelData first = GetLevelDataFromLists(playerlevelMes[typeList[type]], 0);
            if (first != null) {
                // Level 0, when present, is open after every load, even with no saved data.
                if (first.isLock) {
                    first.isLock = false;
                }
            }
        }
    }
}
