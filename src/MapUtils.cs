/*
 * Converts scene map objects to MapObjectInfo records and rebuilds objects from them.
 * MapObjectChangeToMapObjectInfo captures the name, horizontal span, sorting order, transform and
 * per-script data. ChangeMonoBehaviourScripts applies a record to an object, optionally stripping
 * its scripts first. CreateAMapObjectUsePool tries the object pool and falls back to
 * CreateAMapObject, which loads the named prefab: asynchronously in play mode, synchronously in
 * the editor. Capture and apply must agree on three fixed transform slots: position, rotation as
 * Euler angles, then scale.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图工具类>
/// </summary>
public class MapUtils
{

    /// <summary>
    /// 转换MapObject为MapObjectInfo
    /// </summary>
    /// <param name="mapObject">Map object.</param>
    public static MapObjectInfo MapObjectChangeToMapObjectInfo(GameObject mapObject)
    {
        MapObjectInfo mapObjectinfo = new MapObjectInfo();
        mapObjectinfo.name = mapObject.name;
        mapObjectinfo.root = mapObject;
        SpriteRenderer renderer = mapObject.GetComponent<SpriteRenderer>();
        if(renderer == null)
        {
            // Falls back to the first SpriteRenderer among the children when the root has none.
            renderer = mapObject.GetComponentInChildren<SpriteRenderer>();
        }
        if(renderer)
        {
            // The span is centred on the local x: a local x of 10 with a sprite 4 wide gives
            // into_x 8 and exit_x 12. Without a renderer, both ends equal the position.
            mapObjectinfo.into_x = mapObject.transform.localPosition.x - renderer.bounds.size.x / 2;
            mapObjectinfo.exit_x = mapObject.transform.localPosition.x + renderer.bounds.size.x / 2;
            mapObjectinfo.sortingOrder = renderer.sortingOrder;
        }
        else
        {
            mapObjectinfo.into_x = mapObject.transform.localPosition.x;
            mapObjectinfo.exit_x = mapObject.transform.localPosition.x;
        }
       
        // ChangeMonoBehaviourScripts reads these back by index, so slot 0 must stay position, 1
        // rotation and 2 scale.
        mapObjectinfo.transformData[0] = new ScriptValue("localPosition",VariableType.Field,typeof(Vector3),mapObject.transform.localPosition);
        mapObjectinfo.transformData[1] = new ScriptValue("localRotation",VariableType.Field,typeof(Vector3),mapObject.transform.localRotation.eulerAngles);
        mapObjectinfo.transformData[2] = new ScriptValue("localScale",VariableType.Field,typeof(Vector3),mapObject.transform.localScale);
        MonoBehaviour[] scripts = mapObject.GetComponents<MonoBehaviour>();
        List<ScriptData> info = new List<ScriptData>();
        for(int i = 0; i < scripts.Length; ++i)
        {
            MonoBehaviour script = scripts[i];
            System.Type scriptType = script.GetType();
            // Compared by full type name. The MapObject component is not captured because
            // ChangeMonoBehaviourScripts adds or reuses it separately.
            if (scriptType.FullName == typeof(MapObject).FullName) continue;
            ScriptData data = new ScriptData();
            data.Initialize(script);
            info.Add(data);
            // The array is rebuilt after each script is added. If MapObject is the only script,
            // componetInfo keeps the value MapObjectInfo gave it.
            mapObjectinfo.componetInfo = info.ToArray();
        }
        return mapObjectinfo;
    }


    /// <summary>
    /// 改变MapObject的MonoBehaviour脚本
    /// </summary>
    /// <returns>The monoBehaviour scripts.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="obj">Object.</param>
    /// <param name="mapObjectInfo">Map object info.</param>
    /// <param name="isRemoveScript">If set to <c>true</c> is remove script.</param>
    public static MapObject ChangeMonoBehaviourScripts(Transform parent, GameObject obj, MapObjectInfo mapObjectInfo , bool isRemoveScript = false)
    {
        //先将所有脚本删除
        if(isRemoveScript)
        {
            MonoBehaviour[] monos = obj.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour mono in monos)
            {
                // A missing script appears as a null entry; it is logged and left on the object.
                if (mono == null) 
                {
                    Debug.Log("Miss Script : " + obj.name);
                    continue;
                }
                if(mono.GetType().FullName != typeof(MapObject).FullName)
                {
                    // Play mode uses Destroy, which takes effect at the end of the frame; edit
                    // mode needs DestroyImmediate.
                    if (Application.isPlaying)
                    {
                        Object.Destroy(mono);
                    }
                    else
                    {
                        Object.DestroyImmediate(mono);
                    }
                }
            }
        }

        //改变Object数据
        obj.transform.SetParent(parent);
        obj.transform.localPosition = (Vector3)mapObjectInfo.transformData[0].GetValue();
        // Rotation is stored as Euler angles, so it is turned back into a quaternion here.
        obj.transform.localRotation = Quaternion.Euler((Vector3)mapObjectInfo.transformData[1].GetValue());
        obj.transform.localScale = (Vector3)mapObjectInfo.transformData[2].GetValue();
        // Only a SpriteRenderer on the object itself gets the sorting order, though capture may
        // have read the order from a child.
        SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
        if(render)
        {
            render.sortingOrder = mapObjectInfo.sortingOrder;
        }
        

        //改变Object的Script
        MapObject mapObject = obj.GetComponent<MapObject>();
        // An existing MapObject is reused, so its fields are overwritten rather than duplicated.
        if (mapObject == null)
        {
            mapObject = obj.AddComponent<MapObject>();
        }
        mapObject.mapInfo = mapObjectInfo;
        // root is pointed at this object only in edit mode; in play mode it keeps whatever the
        // record already held.
        if (!Application.isPlaying)
        {
            mapObject.mapInfo.root = obj;
        }
        ScriptData[] sceneInfoScripts = mapObjectInfo.componetInfo;
        if (sceneInfoScripts != null)
        {
            for (int i = 0; i < sceneInfoScripts.Length; ++i)
            {
                ScriptData scriptData = sceneInfoScripts[i];
                // ScriptName must be a name Type.GetType can resolve. Each saved script is added
                // as a new component and then given its saved values.
                System.Type type = System.Type.GetType(scriptData.ScriptName);
                MonoBehaviour mono = obj.AddComponent(type) as MonoBehaviour;
                scriptData.SetValue(mono);
            }
        }
        return mapObject;
    }
    /// <summary>
    /// 加载地图对象（优先使用对象池）
    /// </summary>
    /// <returns>The amap object use pool.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="mapObjectInfo">Map object info.</param>
    /// <param name="mapObjectFun">Map object fun.</param>
    public static void CreateAMapObjectUsePool(Transform parent, MapObjectInfo mapObjectInfo , CallBack<MapObject, GameObject> mapObjectFun = null)
    {
        // Pool instances are looked up by the record's name.
        GameObject go = ObjectPool.instance.getInstance(mapObjectInfo.name);

        if (go != null)
        {
            //改变数据并赋值
            MapObject mapObject = ChangeMonoBehaviourScripts(parent,go.gameObject, mapObjectInfo,true);
            // A pooled object comes with no freshly loaded prefab, so the callback's second
            // argument is null here.
            if(mapObjectFun != null)
            mapObjectFun(mapObject, null);
        }
        else
        {
            //创建
            CreateAMapObject(parent, mapObjectInfo, mapObjectFun);
        }
    }
    /// <summary>
    /// 加载s地图对象
    /// </summary>
    /// <returns>The amap object.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="mapObjectInfo">Map object info.</param>
    /// <param name="mapObjectFun">Map object fun.</param>
    public static void CreateAMapObject(Transform parent, MapObjectInfo mapObjectInfo , CallBack<MapObject, GameObject> mapObjectFun = null)
    {
        string mapPrefabsPath = PathManager.GetOriginalPathData("mapPrefabsPath");
        // The prefab path is the configured map prefab folder joined with the record name.
        string path = mapPrefabsPath + "/" + mapObjectInfo.name;

        if (Application.isPlaying)
        {
            //异步加载地图
            ResourcesManager.Instance.LoadResourcesDataAsync(path, (data) =>
            {
                if (data != null && data.MemoryData != null)
                {
                    GameObject go = Object.Instantiate(data.MemoryData) as GameObject;
                    // Renaming replaces Unity's "(Clone)" suffix, so the instance carries the
                    // record name.
                    go.name = mapObjectInfo.name;
                    //改变数据并赋值
                    MapObject mapObject = ChangeMonoBehaviourScripts(parent, go, mapObjectInfo, true);
                    if (mapObjectFun != null)
                    {
                        // The callback gets the configured instance and the loaded prefab. If
                        // loading fails, only an error is logged and the callback is not called.
                        mapObjectFun(mapObject, data.MemoryData as GameObject);
                    }
                }
                else
                {
                    Debug.LogError("Dont Load :" + mapObjectInfo.name);
                }
            });
        }
        else
        {
            //加载地图
            ResourceAssetData data = new ResourceAssetData();
            data = ResourcesManager.Instance.LoadResourcesData(path);
            if (data != null && data.MemoryData != null)
            {
                GameObject go = Object.Instantiate(data.MemoryData) as GameObject;
                go.name = mapObjectInfo.name;
                //改变数据并赋值
                MapObject mapObject = ChangeMonoBehaviourScripts(parent, go, mapObjectInfo, true);
                if (mapObjectFun != null)
                {
                    mapObjectFun(mapObject, data.MemoryData as GameObject);
                }
            }
            else
            {
                Debug.LogError("Dont Load :" + mapObjectInfo.name);
            }
        }
    }

    /// <summary>
    /// 加载地图背景
    /// </summary>
    /// <param name="nameList">Name list.</param>
    /// <param name="tempObjs">Temp objects.</param>
    public static void LoadMapBackground(List<string> nameList , List<GameObject> tempObjs)
    {
        string mapBackGroundPrefabsPath = PathConfigManager.GetMapBackGroundPrefabsResourcePath();
        for (int i = 0; i < nameList.Count; ++i)
        {
            // Each name loads on its own, so tempObjs fills after this method returns, in
            // completion order, which may differ from nameList. Failed loads are skipped, and the
            // loaded prefabs are stored rather than instances.
            ResourcesManager.Instance.LoadResourcesDataAsync(mapBackGroundPrefabsPath + "/" + nameList[i], (data) =>
                {
                    if (data.MemoryData != null)
                    {
                        tempObjs.Add(data.MemoryData as GameObject);
                    }
                });
        }
    }
    /// <summary>
    /// 获取地图数据
    /// </summary>
    public static T GetMapModelData<T>(LevelSimpleData lsd) where T : MapModelInfo
    {
        // Only the first entry in the JSON file is used; an empty result logs an error and returns
        // null.
        var mapData = AssetDataUtils.LoadJsonFileToAssetData<T>(lsd.path);
        if (mapData != null && mapData.Count > 0)
        {
            return mapData[0];
        }
        Debug.LogError("获取地图模块数据失败！");
        return null;
    }
    
}
