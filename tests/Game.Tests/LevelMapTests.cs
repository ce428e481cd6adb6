/*
 * Checks level map data against the builder. A wall from forest level 0 is built on the map layer
 * with a 2D box collider, and its values at indices 0 and 2 convert back unchanged. No level's
 * walls may sit higher above its start than level 0's do.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelMapTests : EngineTest
{
    [Fact]
    public void ALevelsWallsAreBuiltFromTheirViewsWhereTheMapPutsThem()
    {
        MapObjectInfo info = LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, 0).mapObjectInfos.First(o => o.name == "wall");
        var built = new List<MapObject>();
        MapUtils.CreateAMapObject(new GameObject("0").transform, info, (m, prefab) => built.Add(m));
        // Ten engine steps give the builder time to call back. Single then requires exactly one
        // built object.
        for (int i = 0; i < 10; i++) EngineHost.Step();
        GameObject wall = built.Single().gameObject;
        Assert.Equal(LayerMask.NameToLayer("map"), wall.layer);
        Assert.NotNull(wall.GetComponent<BoxCollider2D>());
        MapObjectInfo back = MapUtils.MapObjectChangeToMapObjectInfo(wall);
        Assert.Equal(info.transformData[0].GetValue(), back.transformData[0].GetValue());
        Assert.Equal(info.transformData[2].GetValue(), back.transformData[2].GetValue());
    }

    [Fact]
    public void EveryLevelsWallsAreNoHigherAboveTheStartThanOnTheTutorialsFirstLevel()
    {
        // A higher wall leaves the swing's low point under the death line before the next rope reaches it.
        float Highest(LevelMapModelInfo level) => level.mapObjectInfos.Where(o => o.name == "wall")
            .Max(o => ((Vector3)o.transformData[0].GetValue()).y - ((Vector3)o.transformData[2].GetValue()).y / 2) - level.playerPosition.y;
        float reach = Highest(LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, 0));
        foreach (var kind in LevelMapController.Instance.simpleDataList)
            foreach (LevelSimpleData level in kind.Value)
                Assert.True(Highest(LevelMapController.Instance.GetMapLevelData(kind.Key, level.levelID)) <= reach, kind.Key + " " + level.levelID);
    }
}
