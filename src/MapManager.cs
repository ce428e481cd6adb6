/// <summary>
/// Streams a side-scrolling level in sections around the player's furthest x and scrolls parallax
/// background layers behind it, all from Update once gameStart sets isStart. LoadPrefab must run
/// first to load level data and create one parent per background layer; Init (endless) or
/// Init(missionID) then resets state and builds the first map. Map objects are created under
/// parents in mapCreatChildList used in rotation. Object descriptions wait in nextMapInfos until
/// the player comes within range, and objects far behind return to the pool. In endless modes, each
/// time the furthest x passes MapPos * mapSpace, the next section's parent is positioned,
/// difficulty is updated and a new map is queued.
/// </summary>
public class MapManager : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform mapCreatParent;

    public UnityEngine.GameObject startZuDang;

    public UnityEngine.Transform border;

    /// <summary>
    /// Index of the next section boundary: the map advances when currentPlayerMaxDistance exceeds
    /// MapPos * mapSpace, and nextParent places the new load parent at that x.
    /// </summary>
    private int MapPos;

    private System.Collections.Generic.List<EndlessMapSimpleData> mapInformation;

    private MapModelInfo CurrentMapInfo;

    /// <summary>
    /// Index into mapCreatChildList of the parent that newly queued objects are given as root.
    /// </summary>
    private int currentLoadSceneID;

    private int currentMission;

    public bool isStart;

    private UnityEngine.GameObject player;

    /// <summary>
    /// Furthest player x reached this run; it only grows until mapInit or Init(missionID) resets
    /// it, and it drives loading, unloading and the border.
    /// </summary>
    public float currentPlayerMaxDistance;

    /// <summary>
    /// Player x clamped from below by updateCurrentPlayerDistance; it drives parallax offsets and
    /// the position of the effects spawned by playerLuoShi.
    /// </summary>
    private float currentPlayerDistance;

    private int currentDifficultyLevel;

    private UnityEngine.GameObject luoShiPerfab;

    private mapStyle lastStyle;

    private midSceneData midDataTmp;

    /// <summary>
    /// Loop counter kept as a field and reset before each of the two loops in mapLoadLogic.
    /// </summary>
    private int mapLoadLogic_i;

    public System.Collections.Generic.List<midSceneData> midSceneDataList = new System.Collections.Generic.List<midSceneData>();

    private mapStyle CurrentMapStyle = mapStyle.None;

    /// <summary>
    /// Copies of object descriptions that are waiting to be instantiated once the player is near
    /// enough.
    /// </summary>
    private System.Collections.Generic.List<MapObjectInfo> nextMapInfos = new System.Collections.Generic.List<MapObjectInfo>();

    /// <summary>
    /// getCreatMapObject maps ID 0 to this list and every other ID to creatMapObjectList_1, so only
    /// two lists of live objects exist.
    /// </summary>
    private System.Collections.Generic.List<MapObject> creatMapObjectList_0 = new System.Collections.Generic.List<MapObject>();

    private System.Collections.Generic.List<MapObject> creatMapObjectList_1 = new System.Collections.Generic.List<MapObject>();

    public System.Collections.Generic.List<UnityEngine.Transform> mapCreatChildList = new System.Collections.Generic.List<UnityEngine.Transform>();

    /// <summary>
    /// Starts one ahead of currentLoadSceneID (0); nextParent advances both together, so they stay
    /// one apart modulo the parent count.
    /// </summary>
    private int currentUnLoadSceneID = 1;

    private float screenLoadSpace = 300f;

    private float BGChangeTime = 3f;

    public float mapSpace = 2732f;

    public int luoShiCount = 2;

    public float luoShiSpace = 1000f;

    private System.Collections.Generic.List<UnityEngine.GameObject> luoShiList = new System.Collections.Generic.List<UnityEngine.GameObject>();

    /// <summary>
    /// Levels of the current difficulty not yet drawn; getEndlessMap removes each pick, so levels
    /// do not repeat until the list is refilled.
    /// </summary>
    private System.Collections.Generic.List<LevelSimpleData> backUpMapInfoList = new System.Collections.Generic.List<LevelSimpleData>();

    public static MapManager instance;

    public UnityEngine.GameObject Player
    {
        get
        {
            // Resolved lazily on first access: the guide object during the tutorial, otherwise the
            // "player" child of the local character's object.
            if (player == null)
            {
                if (GuideService.isGuide)
                {
                    player = GuideService.getInstance().guide.gameObject;
                }
                else
                {
                    player = MultiplayerObjectManager.GetPlayerObject(UserData.characterID, true).transform.Find("player").gameObject;
                }
            }
            return player;
        }
        set
        {
            player = value;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 加载静态数据
    /// </summary>
    public void LoadPrefab()
    {
        instance = this;
        luoShiPerfab = GetInstanceObject.GetPrefab("fxsenes_02");
        EndlessMapController.LoadEndlessMapSimpleData();
        mapInformation = EndlessMapController.dataList;
        creatMidCreatParent();
        screenLoadSpace += (float)UnityEngine.Screen.width / UnityEngine.Screen.height * UnityEngine.Camera.main.orthographicSize;
    }

    void Update()
    {
        // The distance is updated first so that the background, map and border logic all use this
        // frame's values.
        if (isStart)
        {
            updateCurrentPlayerDistance();
            bgLogic();
            mapLogic();
            borderLogic();
        }
    }

    private void bgLogic()
    {
        for (int i = 0; i < midSceneDataList.Count; i++)
        {
            // Only layers of the current style are scrolled; layers of other styles keep their
            // last positions while faded out.
            if (midSceneDataList[i].MapType == CurrentMapStyle)
            {
                midDataTmp = midSceneDataList[i];
                // Endless-style modes use the 640 vertical pivot and an offset measured from x =
                // 0; other modes use the mission variant.
                if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
                {
                    middleScenceLogic(midDataTmp);
                }
                else
                {
                    middleScenceLogic_mission(midDataTmp);
                }
            }
        }
    }

    private void mapLogic()
    {
        // Loading and unloading runs in every mode; advancing to a new section happens only in
        // endless, endless playback and PVP.
        mapLoadLogic();
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            // The next section is queued one ahead of the player: with mapSpace 2732 and MapPos 2,
            // reaching x 5465 raises MapPos to 3 and places the new parent at 8196.
            if (currentPlayerMaxDistance > MapPos * mapSpace)
            {
                MapPos++;
                // Difficulty is updated before getNextLoadMap so the drawn map uses the new level,
                // and nextParent runs first because queued infos take getLoadParent as root.
                difficultyLogic();
                nextParent();
                getNextLoadMap();
            }
        }
    }

    /// <summary>
    /// Order matters: the level pool is refilled at difficulty 0, mapInit builds the fixed first
    /// map and sets CurrentMapInfo, and middleInit then reads its style.
    /// </summary>
    public void Init()
    {
        currentDifficultyLevel = 0;
        refeshBackMapInfos();
        mapInit();
        middleInit();
        if (startZuDang != null)
        {
            startZuDang.SetActive(true);
        }
    }

    public void Init(int missionID)
    {
        currentDifficultyLevel = 0;
        refeshBackMapInfos();
        currentMission = missionID;
        mapInit();
        middleInit_mission();
        // Starts at minus half the map width, for example -5000 for a 10000-wide map, so the
        // mission parallax offset (x + width / 2) begins at zero.
        currentPlayerDistance = -MapSettingDataController.Instance.mapLevelSettingData.mapModelSize.x / 2f;
        currentPlayerMaxDistance = -MapSettingDataController.Instance.mapLevelSettingData.mapModelSize.x / 2f;
        hideZuDang();
    }

    public UnityEngine.Vector3 getMissionStartPos()
    {
        return GameRuntimeData.levelMapModelInfo.playerPosition;
    }

    public void gameStart()
    {
        isStart = true;
    }

    public void hideZuDang()
    {
        if (startZuDang != null)
        {
            startZuDang.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns luoShiCount pooled effects at y -175, spaced luoShiSpace apart and starting 1000
    /// behind currentPlayerDistance; with the defaults 2 and 1000 they sit at x - 1000 and x. A
    /// second call within 10 s adds to the same list, so the first pending hideLuoShi returns them
    /// all to the pool.
    /// </summary>
    public void playerLuoShi()
    {
        for (int i = 0; i < luoShiCount; i++)
        {
            UnityEngine.GameObject luoShi = ObjectPool.instance.getInstance(luoShiPerfab.name, luoShiPerfab);
            luoShi.transform.position = new UnityEngine.Vector3(currentPlayerDistance + i * luoShiSpace - 1000f, -175f, 0f);
            luoShi.transform.SetParent(transform);
            luoShiList.Add(luoShi);
        }
        Invoke("hideLuoShi", 10f);
    }

    private void hideLuoShi()
    {
        for (int i = 0; i < luoShiList.Count; i++)
        {
            ObjectPool.instance.destroy_usePool(luoShiList[i]);
        }
        luoShiList.Clear();
    }

    /// <summary>
    /// Pools the object only if it is found in one of the two live lists; any other object is left
    /// untouched.
    /// </summary>
    public void removeObj(UnityEngine.GameObject go)
    {
        for (int i = 0; i < creatMapObjectList_0.Count; i++)
        {
            if (creatMapObjectList_0[i].gameObject == go)
            {
                ObjectPool.instance.destroy_usePool(go);
                creatMapObjectList_0.RemoveAt(i);
                return;
            }
        }
        for (int i = 0; i < creatMapObjectList_1.Count; i++)
        {
            if (creatMapObjectList_1[i].gameObject == go)
            {
                ObjectPool.instance.destroy_usePool(go);
                creatMapObjectList_1.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Fades in the layers of the new style and fades out the layers of the previous one over
    /// BGChangeTime (3 s); when the previous style is None, every other layer fades out.
    /// </summary>
    private void ChangeBGAnim(mapStyle style)
    {
        if (CurrentMapStyle != style)
        {
            lastStyle = CurrentMapStyle;
            CurrentMapStyle = style;
            for (int i = 0; i < midSceneDataList.Count; i++)
            {
                midDataTmp = midSceneDataList[i];
                if (midDataTmp.MapType == CurrentMapStyle)
                {
                    foreach (UnityEngine.GameObject scene in midDataTmp.midScenceList)
                    {
                        AnimSystem.AlphaTo(scene, 0f, 1f, BGChangeTime, InteType.Default, RepeatType.Once, true, null, new object[0]);
                    }
                }
                else if (lastStyle == midDataTmp.MapType || lastStyle == mapStyle.None)
                {
                    foreach (UnityEngine.GameObject scene in midDataTmp.midScenceList)
                    {
                        AnimSystem.AlphaTo(scene, 1f, 0f, BGChangeTime, InteType.Default, RepeatType.Once, true, null, new object[0]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Creates one empty parent under this transform per background layer; middleInit and the
    /// scroll logic need midCreatParent to be set.
    /// </summary>
    private void creatMidCreatParent()
    {
        for (int i = 0; i < midSceneDataList.Count; i++)
        {
            UnityEngine.GameObject parentObj = new UnityEngine.GameObject();
            parentObj.transform.SetParent(transform);
            parentObj.transform.localPosition = UnityEngine.Vector3.zero;
            parentObj.name = midSceneDataList[i].CreatParentName;
            midSceneDataList[i].midCreatParent = parentObj.transform;
        }
    }

    private void middleInit()
    {
        for (int i = 0; i < midSceneDataList.Count; i++)
        {
            midDataTmp = midSceneDataList[i];
            // The layer is emptied and refilled with two tiles appended at the right end before
            // the first layout.
            clearMiddleScene(midDataTmp);
            creatMidScene(midDataTmp, true);
            creatMidScene(midDataTmp, true);
            middleScenceLogic(midDataTmp);
            midDataTmp.midStartOffset = 0f;
            midDataTmp.midCreatParent.localPosition = new UnityEngine.Vector3(currentPlayerDistance, 640f, 0f);
        }
        // Setting None first makes ChangeBGAnim run even if the first map's style matches the
        // previous run's style, so stale layers are faded out.
        CurrentMapStyle = mapStyle.None;
        ChangeBGAnim(CurrentMapInfo.m_mapStyle);
    }

    private void clearMiddleScene(midSceneData DataTmp)
    {
        foreach (UnityEngine.GameObject scene in DataTmp.midScenceList)
        {
            scene.gameObject.SetActive(false);
            ObjectPool.instance.destroy_usePool(scene.gameObject);
        }
        DataTmp.midScenceList.Clear();
        DataTmp.midStartOffset = 0f;
        DataTmp.midEndOffset = 0f;
    }

    private void middleScenceLogic(midSceneData DataTmp)
    {
        // Vertical parallax around y 640: with the camera at y 740 and a speed of -0.5, the parent
        // sits at 640 + 100 * 0.5 = 690.
        DataTmp.midCreatParent.localPosition = new UnityEngine.Vector3(currentPlayerDistance, (UnityEngine.Camera.main.transform.position.y - 640f) * (1f + DataTmp.midScenceSpeed) + 640f, 0f);
        // The two loops keep the offset within [-midScenceSpace, 0]. With a spacing of 1000 and a
        // raw offset of -2300, the first loop runs twice (to -1300, then -300), each time
        // appending a tile, dropping the leftmost and adding 1000 to midStartOffset. Each step
        // adds one tile and removes one, so the tile count stays the same.
        float offset = currentPlayerDistance * DataTmp.midScenceSpeed + DataTmp.midStartOffset;
        while (offset < -DataTmp.midScenceSpace)
        {
            offset += DataTmp.midScenceSpace;
            creatMidScene(DataTmp, true);
            RemoveMidScene(DataTmp, true);
            DataTmp.midStartOffset += DataTmp.midScenceSpace;
        }
        // Moving the other way, tiles are inserted at the left and the rightmost one is dropped.
        while (offset > 0f)
        {
            offset -= DataTmp.midScenceSpace;
            creatMidScene(DataTmp, false);
            RemoveMidScene(DataTmp, false);
            DataTmp.midStartOffset -= DataTmp.midScenceSpace;
        }
        UnityEngine.Vector3 position = new UnityEngine.Vector3();
        for (int i = 0; i < DataTmp.midScenceList.Count; i++)
        {
            // Tiles are laid out left to right from the offset, one spacing apart.
            position.x = i * DataTmp.midScenceSpace + offset;
            DataTmp.midScenceList[i].transform.localPosition = position;
        }
    }

    private string getRandomMidScence(midSceneData DataTmp)
    {
        // The upper bound of the integer Random.Range is exclusive; the name list must not be
        // empty, or index 0 is out of range.
        int index = UnityEngine.Random.Range(0, DataTmp.midScencePerfabNameList.Count);
        return DataTmp.midScencePerfabNameList[index];
    }

    private void creatMidScene(midSceneData DataTmp, bool isFirst = true)
    {
        UnityEngine.GameObject scene = ObjectPool.instance.CreateInstance(null, getRandomMidScence(DataTmp));
        scene.transform.SetParent(DataTmp.midCreatParent);
        // Each new tile fades in over BGChangeTime.
        AnimSystem.AlphaTo(scene, 0f, 1f, BGChangeTime, InteType.Default, RepeatType.Once, true, null, new object[0]);
        // True appends at the right end; false inserts at the left end.
        if (isFirst)
        {
            DataTmp.midScenceList.Add(scene.gameObject);
        }
        else
        {
            DataTmp.midScenceList.Insert(0, scene.gameObject);
        }
    }

    /// <summary>
    /// True removes index 0 (the leftmost tile) and false removes the last one; an empty list is
    /// left unchanged.
    /// </summary>
    private void RemoveMidScene(midSceneData DataTmp, bool isLast = true)
    {
        if (DataTmp.midScenceList.Count > 0)
        {
            if (isLast)
            {
                UnityEngine.GameObject first = DataTmp.midScenceList[0];
                first.gameObject.SetActive(false);
                ObjectPool.instance.destroy_usePool(first.gameObject);
                DataTmp.midScenceList.RemoveAt(0);
            }
            else
            {
                UnityEngine.GameObject last = DataTmp.midScenceList[DataTmp.midScenceList.Count - 1];
                last.gameObject.SetActive(false);
                ObjectPool.instance.destroy_usePool(last.gameObject);
                DataTmp.midScenceList.RemoveAt(DataTmp.midScenceList.Count - 1);
            }
        }
    }

    /// <summary>
    /// Runs the same steps as middleInit, including the endless-style first layout; bgLogic applies
    /// the mission layout from then on.
    /// </summary>
    private void middleInit_mission()
    {
        for (int i = 0; i < midSceneDataList.Count; i++)
        {
            midDataTmp = midSceneDataList[i];
            clearMiddleScene(midDataTmp);
            creatMidScene(midDataTmp, true);
            creatMidScene(midDataTmp, true);
            middleScenceLogic(midDataTmp);
            midDataTmp.midStartOffset = 0f;
            midDataTmp.midCreatParent.localPosition = new UnityEngine.Vector3(currentPlayerDistance, 640f, 0f);
        }
        CurrentMapStyle = mapStyle.None;
        ChangeBGAnim(CurrentMapInfo.m_mapStyle);
    }

    private void middleScenceLogic_mission(midSceneData DataTmp)
    {
        // Mission layers use a vertical pivot of 1280 instead of 640.
        DataTmp.midCreatParent.localPosition = new UnityEngine.Vector3(currentPlayerDistance, (UnityEngine.Camera.main.transform.position.y - 1280f) * (1f + DataTmp.midScenceSpeed) + 1280f, 0f);
        // Adding half the map width makes the offset zero at the start position set by
        // Init(missionID).
        float offset = (currentPlayerDistance + MapSettingDataController.Instance.mapLevelSettingData.mapModelSize.x / 2f) * DataTmp.midScenceSpeed + DataTmp.midStartOffset;
        while (offset < -DataTmp.midScenceSpace)
        {
            offset += DataTmp.midScenceSpace;
            creatMidScene(DataTmp, true);
            RemoveMidScene(DataTmp, true);
            DataTmp.midStartOffset += DataTmp.midScenceSpace;
        }
        while (offset > 0f)
        {
            offset -= DataTmp.midScenceSpace;
            creatMidScene(DataTmp, false);
            RemoveMidScene(DataTmp, false);
            DataTmp.midStartOffset -= DataTmp.midScenceSpace;
        }
        UnityEngine.Vector3 position = new UnityEngine.Vector3();
        for (int i = 0; i < DataTmp.midScenceList.Count; i++)
        {
            position.x = i * DataTmp.midScenceSpace + offset;
            DataTmp.midScenceList[i].transform.localPosition = position;
        }
    }

    /// <summary>
    /// Resets distances and stops updates until gameStart, pools the objects of both lists, then
    /// nextParent advances the rotation and puts the load parent at x 0.
    /// </summary>
    private void mapInit()
    {
        currentPlayerDistance = 0f;
        currentPlayerMaxDistance = 0f;
        isStart = false;
        nextMapInfos.Clear();
        clearAllObject(0);
        clearAllObject(1);
        currentDifficultyLevel = 0;
        MapPos = 0;
        nextParent();
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless)
        {
            // The first endless map is always difficulty -1, map 0, built directly rather than
            // queued.
            creatMap_All(-1, 0, getLoadParent());
            UnityEngine.Debug.Log("创建第一个地图（固定）");
        }
        else
        {
            UnityEngine.Debug.Log("获取关卡模式地图 " + currentPlayerMaxDistance);
            // A mission queues its whole level, and mapLoadLogic immediately spawns every object
            // already in range.
            getMissionMapInfo();
            mapLoadLogic();
        }
    }

    private void mapLoadLogic()
    {
        mapLoadLogic_i = 0;
        // Only the unload parent's list is scanned. An object is pooled once the furthest x passes
        // its exit_x plus its parent's x plus 8000: exit_x 500 under a parent at 2732 is pooled
        // when the furthest x exceeds 11232. The index is decremented after RemoveAt so the next
        // entry is not skipped.
        while (mapLoadLogic_i < getCreatMapObject(currentUnLoadSceneID).Count)
        {
            MapObject mapObject = getCreatMapObject(currentUnLoadSceneID)[mapLoadLogic_i];
            if (mapObject != null)
            {
                if (mapObject.mapInfo.exit_x + mapObject.gameObject.transform.parent.localPosition.x + 8000f < currentPlayerMaxDistance)
                {
                    ObjectPool.instance.destroy_usePool(mapObject.gameObject);
                    getCreatMapObject(currentUnLoadSceneID).RemoveAt(mapLoadLogic_i);
                    mapLoadLogic_i--;
                }
            }
            mapLoadLogic_i++;
        }
        mapLoadLogic_i = 0;
        while (mapLoadLogic_i < nextMapInfos.Count)
        {
            // A queued object is spawned 1200 before its into_x: into_x 300 under a parent at 5464
            // spawns once the furthest x exceeds 4564. "endPoint" entries spawn at once regardless
            // of distance.
            if (nextMapInfos[mapLoadLogic_i].root.transform.localPosition.x + nextMapInfos[mapLoadLogic_i].into_x - 1200f < currentPlayerMaxDistance || nextMapInfos[mapLoadLogic_i].name == "endPoint")
            {
                // The background switches to the style of the object being spawned; if the style
                // is unchanged, ChangeBGAnim does nothing.
                ChangeBGAnim(nextMapInfos[mapLoadLogic_i].mapStyle);
                MapUtils.CreateAMapObjectUsePool(nextMapInfos[mapLoadLogic_i].root.transform, nextMapInfos[mapLoadLogic_i], new CallBack<MapObject, UnityEngine.GameObject>((MapObject mapObj, UnityEngine.GameObject res) =>
                {
                    // The object is filed by parsing its root's name, so parent names must parse
                    // as integers that match their IDs.
                    getCreatMapObject(int.Parse(mapObj.mapInfo.root.name)).Add(mapObj);
                }));
                nextMapInfos.RemoveAt(mapLoadLogic_i);
                mapLoadLogic_i--;
            }
            mapLoadLogic_i++;
        }
    }

    /// <summary>
    /// 创建一个地图元素
    /// </summary>
    public void CreatMapObject(UnityEngine.GameObject l_obj)
    {
        MapObject mapObject = l_obj.GetComponent<MapObject>();
        if (mapObject != null)
        {
            mapObject.transform.SetParent(getLoadParent());
            mapObject.mapInfo.into_x = l_obj.transform.localPosition.x;
            mapObject.mapInfo.exit_x = l_obj.transform.localPosition.x;
            getCreatMapObject(currentLoadSceneID).Add(mapObject);
        }
    }

    private System.Collections.Generic.List<MapObject> getCreatMapObject(int sceneID)
    {
        if (sceneID == 0)
        {
            return creatMapObjectList_0;
        }
        return creatMapObjectList_1;
    }

    private void nextParent()
    {
        // The unload parent's objects are pooled before the IDs advance. With two parents, that
        // cleared parent becomes the new load parent and the old load parent becomes the unload
        // parent.
        clearAllObject(currentUnLoadSceneID);
        currentLoadSceneID++;
        currentUnLoadSceneID++;
        if (currentLoadSceneID >= mapCreatChildList.Count)
        {
            currentLoadSceneID = 0;
        }
        if (currentUnLoadSceneID >= mapCreatChildList.Count)
        {
            currentUnLoadSceneID = 0;
        }
        mapCreatChildList[currentLoadSceneID].transform.localPosition = new UnityEngine.Vector3(MapPos * mapSpace, 0f, 0f);
    }

    private UnityEngine.Transform getLoadParent()
    {
        return mapCreatChildList[currentLoadSceneID];
    }

    private void clearAllObject(int parentID)
    {
        // An empty list needs no pooling.
        if (getCreatMapObject(parentID).Count == 0)
        {
            return;
        }
        for (int i = 0; i < getCreatMapObject(parentID).Count; i++)
        {
            ObjectPool.instance.destroy_usePool(getCreatMapObject(parentID)[i].gameObject);
        }
        getCreatMapObject(parentID).Clear();
    }

    private void creatMap_All(int difficultyLevel, int mapID, UnityEngine.Transform parent)
    {
        UnityEngine.Debug.Log("creatMap_All");
        MapModelInfo mapInfo = getMapInfo(difficultyLevel, mapID);
        CurrentMapInfo = mapInfo;
        // The list ID is parsed from the parent's name before the loop, and the callbacks file
        // each object into that list.
        int loadID = int.Parse(parent.name);
        UnityEngine.Debug.Log("difficultyLevel: " + difficultyLevel + " creatMap_All id:" + currentLoadSceneID + "  mapInfo.mapObjectInfos.Count: " + mapInfo.mapObjectInfos.Count + "  style:" + CurrentMapInfo.m_mapStyle);
        for (int i = 0; i < mapInfo.mapObjectInfos.Count; i++)
        {
            // root and mapStyle are set on a new MapObjectInfo rather than on the shared entry in
            // mapInfo; copyMapObjectInfo does not carry mapStyle over, so it is set here.
            MapObjectInfo info = copyMapObjectInfo(mapInfo.mapObjectInfos[i]);
            info.root = parent.gameObject;
            info.mapStyle = mapInfo.m_mapStyle;
            MapUtils.CreateAMapObjectUsePool(parent, info, new CallBack<MapObject, UnityEngine.GameObject>((MapObject mapObj, UnityEngine.GameObject res) =>
            {
                mapObj.mapInfo.root = parent.gameObject;
                getCreatMapObject(loadID).Add(mapObj);
            }));
        }
    }

    private void getNextLoadMap()
    {
        MapRecord record = null;
        System.Collections.Generic.List<MapObjectInfo> mapObjectInfos = null;
        // Endless and PVP draw a random level and record it; mission reuses currentMission and
        // records it; multiplayer and both playback modes read the next record from
        // PlayerbackService, and mission playback also updates currentMission. Other models leave
        // the record null.
        switch (GameLogicManager.instance.currentGameModel)
        {
            case GameModel.endlessModel:
            case GameModel.PVPModel:
                record = getEndlessMap();
                PlayerbackService.getInstance().addMapRecord(record);
                break;
            case GameModel.missionModel:
                record = getMissionMap();
                UnityEngine.Debug.Log("nextMapInfo : " + UnityEngine.JsonUtility.ToJson(record));
                PlayerbackService.getInstance().addMapRecord(record);
                break;
            case GameModel.multiplayer:
            case GameModel.playRecord_endless:
                record = getRecordMap();
                break;
            case GameModel.playRecord_mission:
                record = getRecordMap();
                currentMission = record.mapID;
                break;
        }
        if (record != null)
        {
            CurrentMapInfo = getMapInfo(record.DifficultyLevel, record.mapID);
            mapObjectInfos = CurrentMapInfo.mapObjectInfos;
            for (int i = 0; i < mapObjectInfos.Count; i++)
            {
                MapObjectInfo info = copyMapObjectInfo(mapObjectInfos[i]);
                info.root = getLoadParent().gameObject;
                info.mapStyle = CurrentMapInfo.m_mapStyle;
                nextMapInfos.Add(info);
            }
        }
        else
        {
            UnityEngine.Debug.Log("没有下一张地图了~");
        }
    }

    /// <summary>
    /// 加载关卡地图信息
    /// </summary>
    public void getMissionMapInfo()
    {
        System.Collections.Generic.List<MapObjectInfo> mapTmp = null;
        CurrentMapInfo = GameRuntimeData.levelMapModelInfo;
        mapTmp = GameRuntimeData.levelMapModelInfo.mapObjectInfos;
        UnityEngine.Debug.Log("CurrentMapInfo\u3000：\u3000" + CurrentMapInfo.m_mapStyle);
        UnityEngine.Debug.Log("mapTmp.Count:" + mapTmp.Count);
        for (int i = 0; i < mapTmp.Count; i++)
        {
            MapObjectInfo info = copyMapObjectInfo(mapTmp[i]);
            info.root = getLoadParent().gameObject;
            info.mapStyle = CurrentMapInfo.m_mapStyle;
            nextMapInfos.Add(info);
        }
    }

    /// <summary>
    /// Falls back one difficulty level and recurses when the level data is missing, when the pool
    /// stays empty after a refill, or when the drawn level cannot be found; refeshBackMapInfos
    /// clamps the level at 0. The record is tagged endlessModel even in PVP.
    /// </summary>
    private MapRecord getEndlessMap()
    {
        EndlessMapSimpleData levelInfo = getMapDifficultyLevelInfo(currentDifficultyLevel);
        if (levelInfo == null)
        {
            currentDifficultyLevel--;
            refeshBackMapInfos();
            return getEndlessMap();
        }
        if (backUpMapInfoList.Count == 0)
        {
            refeshBackMapInfos();
            if (backUpMapInfoList.Count == 0)
            {
                currentDifficultyLevel--;
                refeshBackMapInfos();
                return getEndlessMap();
            }
        }
        int count = backUpMapInfoList.Count;
        int index = UnityEngine.Random.Range(0, count);
        if (EndlessMapController.GetLevelSimpleData(currentDifficultyLevel, backUpMapInfoList[index].levelID) == null)
        {
            currentDifficultyLevel--;
            refeshBackMapInfos();
            return getEndlessMap();
        }
        MapRecord record = new MapRecord();
        record.DifficultyLevel = currentDifficultyLevel;
        record.mapID = backUpMapInfoList[index].levelID;
        record.gameModel = GameModel.endlessModel;
        backUpMapInfoList.RemoveAt(index);
        return record;
    }

    /// <summary>
    /// A negative level is clamped to 0, and the pool is left empty when no data exists for the
    /// level.
    /// </summary>
    private void refeshBackMapInfos()
    {
        if (currentDifficultyLevel < 0)
        {
            currentDifficultyLevel = 0;
        }
        backUpMapInfoList.Clear();
        EndlessMapSimpleData levelInfo = getMapDifficultyLevelInfo(currentDifficultyLevel);
        if (levelInfo != null)
        {
            backUpMapInfoList.AddRange(levelInfo.mapModelInfos);
        }
    }

    private MapRecord getMissionMap()
    {
        MapRecord record = new MapRecord();
        record.DifficultyLevel = 0;
        record.mapID = currentMission;
        record.gameModel = GameModel.missionModel;
        return record;
    }

    private MapRecord getRecordMap()
    {
        return PlayerbackService.getInstance().loadOneMapRecord();
    }

    private MapObjectInfo copyMapObjectInfo(MapObjectInfo data)
    {
        return new MapObjectInfo
        {
            root = data.root,
            componetInfo = data.componetInfo,
            transformData = data.transformData,
            name = data.name,
            into_x = data.into_x,
            exit_x = data.exit_x,
            sortingOrder = data.sortingOrder
        };
    }

    private MapModelInfo getMapInfo(int difficultyLevel, int mapID)
    {
        MapModelInfo mapInfo = EndlessMapController.GetMapModelInfo(difficultyLevel, mapID);
        return mapInfo;
    }

    /// <summary>
    /// Returns the first entry with a matching difficulty level, or logs an error and returns null.
    /// </summary>
    private EndlessMapSimpleData getMapDifficultyLevelInfo(int difficultyLevel)
    {
        EndlessMapSimpleData result = null;
        for (int i = 0; i < mapInformation.Count; i++)
        {
            if (mapInformation[i].difficultyLevel == difficultyLevel)
            {
                result = mapInformation[i];
                break;
            }
        }
        if (result == null)
        {
            UnityEngine.Debug.LogError("not find mapDifficultyLevelInfo by difficultyLevel: " + difficultyLevel);
        }
        return result;
    }

    /// <summary>
    /// Sets the level from MapPos: 0 to 3 gives 0, 4 to 7 gives 1, 8 to 15 gives 2, 16 to 25 gives
    /// 3 and 26 or more gives 4. The pool is refilled only when the level changes, so levels don't
    /// repeat within a level's run.
    /// </summary>
    private void difficultyLogic()
    {
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            int lastDifficultyLevel = currentDifficultyLevel;
            if (MapPos < 4)
            {
                currentDifficultyLevel = 0;
            }
            else if (MapPos < 8)
            {
                currentDifficultyLevel = 1;
            }
            else if (MapPos < 16)
            {
                currentDifficultyLevel = 2;
            }
            else if (MapPos < 26)
            {
                currentDifficultyLevel = 3;
            }
            else
            {
                currentDifficultyLevel = 4;
            }
            if (lastDifficultyLevel != currentDifficultyLevel)
            {
                refeshBackMapInfos();
            }
        }
    }

    private void updateCurrentPlayerDistance()
    {
        if (Player.transform.position.x > currentPlayerMaxDistance)
        {
            currentPlayerMaxDistance = Player.transform.position.x;
        }
        // The cast avoids integer division; aspect ratio times orthographicSize is half the view
        // width. With a furthest x of 10000 and a half width of 960, the minimum is 2960, so a
        // player at 2500 is tracked as 2960.
        float minDistance = currentPlayerMaxDistance - 8000f + (float)UnityEngine.Screen.width / UnityEngine.Screen.height * UnityEngine.Camera.main.orthographicSize;
        currentPlayerDistance = Player.transform.position.x;
        if (currentPlayerDistance < minDistance)
        {
            currentPlayerDistance = minDistance;
        }
    }

    private void borderInit()
    {
        border.localPosition = UnityEngine.Vector3.zero;
    }

    private void borderLogic()
    {
        if (border != null)
        {
            // The border stays 8000 behind the furthest x plus the width reported by cameraServer,
            // matching the unload distance.
            border.localPosition = new UnityEngine.Vector3(currentPlayerMaxDistance - 8000f + cameraServer.instance.getWidth(), 0f, 0f);
        }
    }
}
