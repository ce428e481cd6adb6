/*
 * Checks PlayerLevelData's per-map progress. A star unlock needs the top level passed with the
 * next level's required stars. A diamond unlock needs the top level passed and the cost covered by
 * UserData's diamonds. Saving and then loading keeps each map type's levels.
 */
using System.Collections.Generic;
using Xunit;

public class PlayerLevelDataTests : EngineTest
{
    const LevelMapType Forest = LevelMapType.TraditionalForest;

    static LevelData Level(int id, bool isLock, bool isPass, int stars)
    {
        return new LevelData { levelID = id, isLock = isLock, isPass = isPass, getStarNum = stars };
    }

    /// <summary>
    /// Builds progress with only the forest list set, in the order given.
    /// </summary>
    static PlayerLevelData ForestProgress(params LevelData[] levels)
    {
        PlayerLevelData data = new PlayerLevelData();
        data.playerlevelMes[Forest] = new List<LevelData>(levels);
        return data;
    }

    [Fact]
    public void NextLevelUnlocksByStarsOnceTheTopLevelIsPassedWithEnough()
    {
        // The threshold comes from level 1's own map data. One star short returns null, and
        // exactly enough unlocks level 1.
        int need = LevelMapController.Instance.GetMapLevelData(Forest, 1).unLockStarNumber;
        PlayerLevelData data = ForestProgress(Level(0, false, true, need - 1), Level(1, true, false, 0));
        Assert.Null(data.UnlockNextLevelUseStarNumber(Forest));
        data.playerlevelMes[Forest][0].getStarNum = need;
        LevelData next = data.UnlockNextLevelUseStarNumber(Forest);
        Assert.Equal(1, next.levelID);
        Assert.False(next.isLock);
    }

    [Fact]
    public void NextLevelUnlocksByDiamondsOnceTheTopLevelIsPassedAndAffordable()
    {
        // With 50 diamonds: an unpassed top level refuses even a cost of 10, a cost of 60 is
        // refused, and a cost of exactly 50 unlocks.
        UserData.DiamondNumber = 50;
        PlayerLevelData data = ForestProgress(Level(0, false, false, 0), Level(1, true, false, 0));
        Assert.Null(data.UnlockNextLevelUseDiamond(Forest, 10));
        data.playerlevelMes[Forest][0].isPass = true;
        Assert.Null(data.UnlockNextLevelUseDiamond(Forest, 60));
        Assert.False(data.UnlockNextLevelUseDiamond(Forest, 50).isLock);
    }

    [Fact]
    public void UnlockedLevelsAreSavedAndLoadedBackPerMapType()
    {
        PlayerLevelData data = ForestProgress(Level(0, false, true, 3), Level(1, false, false, 0), Level(2, true, false, 0));
        data.playerlevelMes[LevelMapType.HallowmasType] = new List<LevelData> { Level(0, false, true, 2) };
        data.SavePlayerLevelDataToLocal();
        PlayerLevelData loaded = new PlayerLevelData();
        loaded.LoadPlayerLevelDataFromLocal();
        List<LevelData> forest = loaded.playerlevelMes[Forest];
        // Loading fills the forest list to the map's full level count, even though only three
        // levels were saved. The saved stars and lock flags stay at their positions.
        Assert.Equal(LevelMapController.Instance.simpleDataList[Forest].Count, forest.Count);
        Assert.Equal(3, forest[0].getStarNum);
        Assert.False(forest[1].isLock);
        Assert.True(forest[2].isLock);
        Assert.Equal(2, loaded.playerlevelMes[LevelMapType.HallowmasType][0].getStarNum);
    }
}
