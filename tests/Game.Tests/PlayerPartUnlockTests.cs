// Part tables come from tests/Game.Tests/Data.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerPartUnlockTests : EngineTest, IDisposable
{
    public PlayerPartUnlockTests()
    {
        _ = ResourcesManager.Instance; // the settings load once a run, from the repo's Resources
        EngineHost.SetProjectRoot(Path.Combine(root, "tests", "Game.Tests", "Data"));
        // Clearing the config cache before and after each test makes the next GetConfig read from
        // the current root instead of a table cached by another test class.
        ConfigDataManager.ReleaseAll();
        // Every part type's unlock record is emptied, so each test starts with only what the
        // tables unlock by default.
        foreach (PlayerPartType type in Enum.GetValues(typeof(PlayerPartType))) PlayerPrefs.SetString("UnlockRecord_" + type, "");
        Singleton<PlayerPartUnlockDataController>.Instance.Initialize();
    }

    public void Dispose()
    {
        ConfigDataManager.ReleaseAll();
    }

    [Fact]
    public void UnlocksAreKeptAndTheServerListJoinsThem()
    {
        PlayerPartUnlockDataController unlocks = Singleton<PlayerPartUnlockDataController>.Instance;
        Assert.True(unlocks.IsUnlock(PlayerPartType.RoleSkin, 0));
        Assert.False(unlocks.IsUnlock(PlayerPartType.HeadIcon, 1));
        unlocks.Unlock(PlayerPartType.HeadIcon, 1);
        unlocks.MergeDataAndSend(PlayerPartType.TrailEffect, new List<RecordData> { new RecordData { id = 2 } });
        // A new controller loads from the same PlayerPrefs. It sees the local head-icon unlock and
        // the server's trail effect, which shows both were written, while RoleSkin 1 stays locked.
        PlayerPartUnlockDataController loaded = new PlayerPartUnlockDataController();
        loaded.Initialize();
        Assert.True(loaded.IsUnlock(PlayerPartType.HeadIcon, 1));
        Assert.True(loaded.IsUnlock(PlayerPartType.TrailEffect, 2));
        Assert.False(loaded.IsUnlock(PlayerPartType.RoleSkin, 1));
    }

    [Fact]
    public void PassingALevelWithAllItsPiecesUnlocksItsPart()
    {
        Singleton<ItemUnLockController>.Instance.Initialize();
        GameRuntimeData.levelMapType = LevelMapType.TraditionalForest;
        GameRuntimeData.levelMapModelInfo = new LevelMapModelInfo { mapID = 2 };
        GameRuntimeData.unlockItem = null;
        ItemCollector piece = new GameObject("piece").AddComponent<ItemCollector>();
        // On forest map 2, the pass unlocks nothing while the one piece in the scene is still
        // uncollected.
        Singleton<ItemUnLockController>.Instance.LevelPassCondition();
        Assert.Null(GameRuntimeData.unlockItem);
        piece.isCollected = true;
        // Once the piece is collected, the pass sets unlockItem to head icon 1 and records the
        // unlock.
        Singleton<ItemUnLockController>.Instance.LevelPassCondition();
        Assert.Equal(PlayerPartType.HeadIcon, GameRuntimeData.unlockItem.playerPartType);
        Assert.Equal(1, GameRuntimeData.unlockItem.id);
        Assert.True(Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(PlayerPartType.HeadIcon, 1));
    }
}
