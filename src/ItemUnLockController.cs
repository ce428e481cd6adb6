/*
 * Unlocks the head icons, skins and trails whose config row asks for a level ("levelGemstonePiece",
 * levelMapType, unlockLevel): when that level is passed with all its gem pieces picked up, the part is
 * unlocked and set into GameRuntimeData.unlockItem for the pass window to show.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Initialize must run before LevelPassCondition; until it does, levelUnlocks is empty and a passed
/// level unlocks nothing.
/// </summary>
public class ItemUnLockController
{
    /// <summary>
    /// One config row reduced to the part it unlocks and the level that unlocks it.
    /// </summary>
    class LevelUnlock
    {
        public UnlockCondition item;
        public LevelMapType levelMapType;
        public int level;
    }

    List<LevelUnlock> levelUnlocks = new List<LevelUnlock>();

    public void Initialize()
    {
        // Clearing first lets Initialize run again without adding every row twice.
        levelUnlocks.Clear();
        foreach (PlayerHeadIconConfig conf in ConfigDataManager.GetConfig<PlayerHeadIconConfig>())
        {
            Add(PlayerPartType.HeadIcon, conf.id, conf.unlockCoinType, conf.levelMapType, conf.unlockLevel);
        }
        foreach (PlayerSkinInfoConfig conf in ConfigDataManager.GetConfig<PlayerSkinInfoConfig>())
        {
            Add(PlayerPartType.RoleSkin, conf.id, conf.unlockCoinType, conf.levelMapType, conf.unlockLevel);
        }
        foreach (PlayerTrailInfoConfig conf in ConfigDataManager.GetConfig<PlayerTrailInfoConfig>())
        {
            Add(PlayerPartType.TrailEffect, conf.id, conf.unlockCoinType, conf.levelMapType, conf.unlockLevel);
        }
    }

    void Add(PlayerPartType type, int id, string unlockCoinType, string levelMapType, int level)
    {
        // Only rows whose unlockCoinType is exactly "levelGemstonePiece" are kept; rows with any
        // other value are skipped.
        if (unlockCoinType != "levelGemstonePiece")
        {
            return;
        }
        LevelUnlock unlock = new LevelUnlock();
        unlock.item = new UnlockCondition();
        unlock.item.playerPartType = type;
        unlock.item.id = id;
        // Enum.Parse is case-sensitive and throws when the config string is not a LevelMapType
        // name, which stops Initialize partway through the tables.
        unlock.levelMapType = (LevelMapType)Enum.Parse(typeof(LevelMapType), levelMapType);
        unlock.level = level;
        levelUnlocks.Add(unlock);
    }

    public void LevelPassCondition()
    {
        // With no active piece on the map, Instance is null and the check passes, so the level's
        // parts unlock on a plain pass; otherwise every active piece must be picked up.
        if (ItemCollector.Instance && !ItemCollector.Instance.IsAllCollected())
        {
            return;
        }
        PlayerPartUnlockDataController unlockData = Singleton<PlayerPartUnlockDataController>.Instance;
        foreach (LevelUnlock unlock in levelUnlocks)
        {
            // The row's level is matched against the current map's mapID, and parts unlocked
            // earlier are skipped, so they never overwrite unlockItem.
            if (unlock.levelMapType == GameRuntimeData.levelMapType && unlock.level == GameRuntimeData.levelMapModelInfo.mapID
                && !unlockData.IsUnlock(unlock.item.playerPartType, unlock.item.id))
            {
                unlockData.Unlock(unlock.item.playerPartType, unlock.item.id);
                // When several rows match one level, each is unlocked, but unlockItem keeps only
                // the last one in list order (head icons, then skins, then trails); when none
                // matches, it keeps its earlier value.
                GameRuntimeData.unlockItem = unlock.item;
            }
        }
    }
}
