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
        for (int i = 0; i < 10; i++) EngineHost.Step();
        GameObject wall = built.Single().gameObject;
        Assert.Equal(LayerMask.NameToLayer("map"), wall.layer);
        Assert.NotNull(wall.GetComponent<BoxCollider2D>());
        MapObjectInfo back = MapUtils.MapObjectChangeToMapObjectInfo(wall);
        Assert.Equal(info.transformData[0].GetValue(), back.transformData[0].GetValue());
        Assert.Equal(info.transformData[2].GetValue(), back.transformData[2].GetValue());
    }
}
