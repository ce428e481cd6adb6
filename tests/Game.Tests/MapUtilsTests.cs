/*
 * Round-trips map objects through MapUtils and the stored-value types. A GameObject's transform
 * and component fields become a MapObjectInfo that survives JsonUtility and is rebuilt onto
 * another object. BaseValue, ScriptValue and ScriptData keep vectors, ints, colours and transform
 * references.
 */
using UnityEngine;
using Xunit;

public class MapUtilsTests : EngineTest
{
    [Fact]
    public void MapObjectTurnsIntoInfoAndBack()
    {
        GameObject rock = new GameObject("rock");
        rock.transform.localPosition = new Vector3(100, 50, 0);
        rock.transform.localRotation = Quaternion.Euler(0, 0, 90);
        rock.transform.localScale = new Vector3(2, 3, 1);
        rock.AddComponent<SelfTalkService>().maxRandomTime = 40;
        rock.AddComponent<MapObject>();
        // The info must keep its values through a JsonUtility write and read.
        MapObjectInfo info = JsonUtility.FromJson<MapObjectInfo>(JsonUtility.ToJson(MapUtils.MapObjectChangeToMapObjectInfo(rock)));
        Assert.Equal("rock", info.name);
        Assert.Equal(100f, info.into_x);
        // The single stored entry is the SelfTalkService, because the bare copy later gets one
        // with maxRandomTime 40.
        Assert.Single(info.componetInfo);

        Transform parent = new GameObject("map").transform;
        GameObject copy = new GameObject("rock");
        // Rebuilds onto a bare object. It parents the object, applies the transform, adds the
        // stored component and returns a MapObject that holds the same info instance.
        MapObject mapObject = MapUtils.ChangeMonoBehaviourScripts(parent, copy, info, true);
        Assert.Same(info, mapObject.mapInfo);
        Assert.Same(parent, copy.transform.parent);
        Assert.Equal(new Vector3(100, 50, 0), copy.transform.localPosition);
        // Compared to two decimal places, because the rotation passes through a quaternion.
        Assert.Equal(90f, copy.transform.localRotation.eulerAngles.z, 2);
        Assert.Equal(new Vector3(2, 3, 1), copy.transform.localScale);
        Assert.Equal(40, copy.GetComponent<SelfTalkService>().maxRandomTime);
    }

    [Fact]
    public void StoredValuesAndFieldsComeBackWithEveryDigit()
    {
        // Each component must come back exactly, with no digits lost in storage.
        Vector3 v = new Vector3(1.25f, -2.5f, 0.125f);
        Assert.Equal(v, new BaseValue("v", v).GetValue());
        ScriptData data = new ScriptData();
        data.Initialize(new TestConfig { id = 7, IntArray = new[] { 1, 2 }, TestV3 = v });
        TestConfig config = new TestConfig();
        data.SetValue(config);
        Assert.Equal(7, config.id);
        Assert.Equal(v, config.TestV3);
    }

    [Fact]
    public void EngineStructsAndSelfReferencesCanBeStored()
    {
        Assert.IsType<Color>(new ScriptValue("color", VariableType.Field, typeof(Color), Color.red).GetValue());
        ScriptData data = new ScriptData();
        // A field that refers to a scene Transform must still produce an entry named
        // midCreatParent.
        data.Initialize(new midSceneData { midCreatParent = new GameObject("mid").transform });
        Assert.Contains(data.scriptValues, v => v.variableName == "midCreatParent");
    }
}
