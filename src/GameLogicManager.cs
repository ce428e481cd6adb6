/*
 * Runs one round of play and the moves between menu and game. GameStart clears the shared
 * GameRuntimeData counters and, in replay modes, swaps in the recorded character. It then branches
 * on currentGameModel into the endless, mission, replay or PVP start routine. While isStart is
 * true, Update advances the clock, distance, score, death checks, replay playback and the mad-run
 * countdown every frame. Queued events are dispatched first in every frame, even when no round is
 * running. Several methods use the lowercase player and monster fields directly, so Initialize or
 * the Player getter must have filled them first.
 */
using UnityEngine;
using GALMETOR;
using System.Collections.Generic;
using System;

public class GameLogicManager : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake; timer callbacks and other classes reach this component through it.
    /// </summary>
    public static GameLogicManager instance = null;
    [HideInInspector]
    public Player player;
    [HideInInspector]
    public Monster monster;
    /// <summary>
    /// Seconds ahead of currentTime that aheadSync looks for the next replay record to interpolate
    /// towards.
    /// </summary>
    private float aheadSyncTime = 0.15f; //预计同步提前量
    /// <summary>
    /// Furthest x the player has reached this round; calcDistance only ever raises it, and
    /// ResetGameDataAndTime sets it back to 0.
    /// </summary>
    private float currentPlayerPos = 0;
    public Player Player
    {
        get
        {
            // The lookup uses UserData.characterID, so nulling player after the id changes makes
            // the next access fetch the new character.
            if (player == null)
            {
                player = MultiplayerObjectManager.GetPlayerObject(UserData.characterID).GetComponentInChildren<Player>();
            }
            return player;
        }
        set
        {
            player = value;
        }
    }
    /// <summary>
    /// Gates all per-frame round logic in Update; cleared on death, timeout and return to menu, set
    /// again on start and resurgence.
    /// </summary>
    public bool isStart = false;

    public GameModel currentGameModel = GameModel.endlessModel;

    /// <summary>
    /// Events stored by receviceTheadEvent, dispatched and cleared in the next Update.
    /// </summary>
    private List<TheadEvent> eventList = new List<TheadEvent>();

    /// <summary>
    /// Round clock in seconds, accumulated from Time.deltaTime; replay records are matched against
    /// it and saveState stamps it into new records.
    /// </summary>
    public float currentTime = 0;

    /// <summary>
    /// Makes IntoEndPoint act only once per round; ResetGameDataAndTime clears it.
    /// </summary>
    public bool isFinishMission = false;

    //关卡计时器
    [HideInInspector]
    public TimerRunStript levelTimer;

    [HideInInspector]
    public bool isShowNetworkDialog = false;

    /// <summary>
    /// Registers the global dialog and share handlers and sets the character id, which the Player
    /// getter needs before its first use.
    /// </summary>
    void Awake()
    {
        Debug.Log("GameLogicManager Awake");
        instance = this;
        GlobalEvent.AddEvent(EventEnum.ShowLoadingDialog, ShowLoadingDialog);
        GlobalEvent.AddEvent(EventEnum.ShowSmallHintDialog, ShowSmallHintDialog);
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, OnShareSuccess);
        UserData.characterID = MultiplayerObjectManager.GetSavePlayerID();
    }
    public void UIWindowToInit()
    {
        UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
        if (!GameRuntimeData.isInitSuperSDKSuccess)
        {
            Athena_Callback.OpenInitFailedDialog();
        }
    }
    public void Initialize()
    {
        // Moves the parent of the player component, not the component's own object.
        Player.transform.parent.position = new Vector3(600, 690, 0);
        Player.gameObject.SetActive(true);
        Player.reset();
        // The monster is created and initialized only once, on the first call, and then only reset
        // on later calls.
        if (monster == null)
        {
            monster = GetInstanceObject.GetInstance("monster").GetComponent<Monster>();
            monster.Initialize();
        }
        monster.reset();
    }
    public void GameStart()
    {
        isStart = true;
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
        GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
        GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);

        // Clears mad-run and prop flags so effects from the previous round do not carry over.
        GameRuntimeData.MadRunEnergy = 0;
        GameRuntimeData.IsMadRun = false;
        PropMoreCoin.isMoreCoin = false;
        PropMagnet.s_isMagnet = false;

        MainMenuMusic();
        // In replay modes the current character is destroyed and the cache nulled, so Player.reset
        // below fetches the recorded character by its id.
        if (currentGameModel == GameModel.playRecord_endless || currentGameModel == GameModel.playRecord_mission)
        {
            MultiplayerObjectManager.DestoryPlayer(UserData.characterID);
            player = null;
            UserData.characterID = PlayerbackService.getInstance().characterID;
            Player.reset();
        }

        // Runs after any character swap, so the positioning and reset apply to the character that
        // will actually play; GamePlay restores timeScale to 1 in case the game was paused.
        Initialize();
        GamePlay();
        player.gameObject.SetActive(true);        
        // Also sets isStart and zeroes currentTime, so replay records are matched from a clock
        // starting at 0.
        ResetGameDataAndTime();
        // A model not listed here gets none of the mode-specific start steps.
        switch (currentGameModel)
        {
            case GameModel.endlessModel:
                startEndLessModel();
                break;
            case GameModel.missionModel:
                startMissionModel();
                break;
            case GameModel.playRecord_endless:
                startPlayRecord_endless();
                break;
            case GameModel.playRecord_mission:
                startPlayRecord_mission();
                break;
            case GameModel.PVPModel:
                StartPVPModel();
                break;
        }
        cameraServer.InitCameraSkewing();
        cameraServer.instance.ToLowGameCameraSize();
        GlobalEvent.DispatchEvent(EventEnum.GameStart, currentGameModel);
        AnimPlayObjectController.KillAll();
    }

    /// <summary>
    /// Zeroes the per-round counters that calcScore and the settlement screens read.
    /// </summary>
    public void ResetGameDataAndTime()
    {
        isStart = true;
        isFinishMission = false;
        GameRuntimeData.GetCoinNum = 0;
        GameRuntimeData.GetDiamondNum = 0;
        GameRuntimeData.MadRunAward = 0;
        GameRuntimeData.TimeCost = 0;
        GameRuntimeData.unlockItem = null;
        GameRuntimeData.levalShowUnlockFXData = null;
        GameRuntimeData.isTimeOut = false;
        GameRuntimeData.resurgenceTimesInGame = 0;
        GameRuntimeData.isCaculateFirst3Star = false;
        currentTime = 0;
        currentPlayerPos = 0;
    }

    public void StartPVPModel()
    {
        player.reset();
        monster.reset();
        SDKManager.Instance.LogEvent("开始PVP模式","");
        // PVP and endless both spend stamina at start; the replay modes do not.
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        MapManager.instance.gameStart();
        Debug.Log("StartPVPModel");

        GameRuntimeData.playPVPNum++;
    }

    public void startEndLessModel()
    {
        player.reset();
        monster.reset();
        // Endless mode has no time limit, so any level timer left from a mission is destroyed.
        instance.StopLevelTime();
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();
        SDKManager.Instance.LogEvent("开始无尽模式","");
        SDKManager.Instance.LogEvent("endless_start", "");
        //级联任务
        PlayerbackService.getInstance().startRecord();
        MapManager.instance.gameStart();
        Debug.Log("startEndLessModel");

        GameRuntimeData.playEndlessNum++;
    }

    public void startMissionModel()
    {
        GameRuntimeData.dataEyeLastDie = false;

        // If saved data exists for this map and has fewer than 3 stars, the flag is set; when data
        // is null the flag stays false from ResetGameDataAndTime.
        LevelData data = UserData.playerLevelData.GetLevelDataFromLists(UserData.playerLevelData.playerlevelMes[GameRuntimeData.levelMapType], GameRuntimeData.levelMapModelInfo.mapID);

        if (data != null)
        {
            if (data.getStarNum < 3)
            {
                GameRuntimeData.isCaculateFirst3Star = true;
            }
        }

        BAManager.BeginLevel(GameRuntimeData.levelMapModelInfo.mapID);

        SDKManager.LevelStateEvt("level_started", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 0, 0);
        SDKManager.Instance.LogEvent("开始关卡模式", GameRuntimeData.levelMapModelInfo.mapID.ToString());
        //级联任务
        PlayerbackService.getInstance().startRecord();
        MonoSingleton<StaminaChangeController>.Instance.GameStartCostStamina();

        // The map must be initialized with the map ID before gameStart and before
        // getMissionStartPos is read for the player's spawn.
        MapManager.instance.Init(GameRuntimeData.levelMapModelInfo.mapID);
        MapManager.instance.gameStart();
        player.reset(MapManager.instance.getMissionStartPos());
        monster.reset(false);

        GameRuntimeData.playLevelNum++;

        GuideService.getInstance().Init();
        // After 0.7 s the title window shows the level number as mapID + 1 for 1.4 s, so map 0 is
        // shown as level 1.
        SetTimeout.add(0.7f, delegate()
        {
            //显示当前关卡
            UIManager.Instance.OpenWindow<ShowTitleWindow>(delegate(UIWindowBase win)
            {
                ShowTitleWindow showTitlewin = (ShowTitleWindow)win;
                showTitlewin.Initialize(1.4f, UILangLocalManager.GetText("showLevel", GameRuntimeData.levelMapModelInfo.mapID + 1));
            });
        }, true, true);
    }

    public void startPlayRecord_endless()
    {
        // The player was already reset in GameStart, so only the monster and map are reset here
        // before playback starts.
        monster.reset();
        MapManager.instance.Init();
        MapManager.instance.gameStart();
        SDKManager.Instance.LogEvent("开始观看回放", "");
        PlayerbackService.getInstance().startPlayRecord();
    }

    public void startPlayRecord_mission()
    {
        //关卡回放
        SDKManager.Instance.LogEvent("开始观看回放", "");
        MapManager.instance.Init(0);
        MapManager.instance.gameStart();
        player.reset(MapManager.instance.getMissionStartPos());
        monster.reset(false);
        PlayerbackService.getInstance().startPlayRecord();
    }

    /// <summary>
    /// MainMenuMusic runs before isStart is cleared, so it still sees the round's state when
    /// picking a track.
    /// </summary>
    public void backMainMenu()
    {
        MainMenuMusic();
        isStart = false;
        AnimPlayObjectController.KillAll();
        // Same destroy, null, re-lookup sequence as in GameStart, here switching back to the saved
        // character id.
        MultiplayerObjectManager.DestoryPlayer(UserData.characterID);
        player = null;
        UserData.characterID = MultiplayerObjectManager.GetSavePlayerID();
        Player.reset();
        Initialize();
        MapManager.instance.Init();
        GlobalEvent.DispatchEvent(EventEnum.backToMainMenu);
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
        GlobalEvent.DispatchEvent(EventEnum.MoreCoinEnd);
        GlobalEvent.DispatchEvent(EventEnum.MagnetEnd);
        PropMoreCoin.isMoreCoin = false;
        PropMagnet.s_isMagnet = false;
        cameraServer.instance.ToLowGameCameraSize();
    }

    public void GamePlay()
    {
        // Setting timeScale to 0 in GamePause stops deltaTime-based logic such as calcTime and
        // MadRunTimerLogic; this restores it.
        Time.timeScale = 1;
    }
    public void GamePause()
    {
        Time.timeScale = 0;
    }
    public void PlayerDie()
    {
        Debug.Log("PlayerDie");
        GameRuntimeData.dataEyeLastDie = true;
        isStart = false;
        AudioManager.Instance.PlayMusic("deathWait", true);
        // Only the modes played by touch hide the touch controls; replays keep their window.
        if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.missionModel || currentGameModel == GameModel.PVPModel)
        {
            UIManager.Instance.HideWindow("TouchControllUIWindow");
        }
        // In mission mode the level timer is paused so it cannot fire missionTimeOut while the
        // death dialog is shown.
        if (currentGameModel == GameModel.missionModel)
        {
            GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.StopAndPlay, GoReplayKit.ReplayKitEvent.StopAndPlay);
            GameRuntimeData.isCheckHeightResult = true;
            PauseLevelTimer(true);
        }
        // After 1.7 s: an endless replay pauses through its touch window, PVP opens settlement,
        // and endless, mission and mission replay open the death-and-resurgence window.
        TimerCallBackUtility.SetCallOnceTimer(1.7f, delegate()
        {
            if (currentGameModel == GameModel.playRecord_endless)
            {
                TouchControllUIWindow win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
                win.Button_pause(true);
            }
            else if (currentGameModel == GameModel.PVPModel)
            {
                UIManager.Instance.OpenWindow<PVPSettleAccountsWindow>();
            }
            else
            {
                UIManager.Instance.OpenWindow<DeathAndResurgenceWindow>();
            }
        }
        );
        cameraServer.instance.ToLowGameCameraSize();
        GlobalEvent.DispatchEvent(EventEnum.waitResurgence);
    }
    public void EndlessSettleAccounts()
    {
        // Keeps the larger of the round score and the stored best; diamonds earned in the round
        // are added as well.
        if (GameRuntimeData.HighScore > UserData.HighScore)
        {
            UserData.HighScore = GameRuntimeData.HighScore;
        }
        UserData.DiamondNumber += GameRuntimeData.GetDiamondNum;
        SDKManager.Instance.LogEvent("endless_end", "");
    }

    /// <summary>
    /// 解锁关卡，使用钻石解锁
    /// </summary>
    /// <param name="levelID"></param>
    /// <param name="costDiamontNum"></param>
    public void UnlockLevelUseDiamond(int levelID, int costDiamontNum)
    {
        // Sends the unlock request and deducts the diamonds locally right away, without waiting
        // for a reply.
        PlayerLevelDataNet net = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
        net.PlayerUnlockLevel(levelID, costDiamontNum);
        UserData.DiamondNumber -= costDiamontNum;
    }

    public void Resurgence()
    {
        MainMenuMusic();
        isStart = true;
        // Reviving in endless or endless replay starts a mad run at once.
        if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.playRecord_endless)
        {
            SetMadRun();
        }
        GlobalEvent.DispatchEvent(EventEnum.PlayerResurgence);
    }
    public void IntoEndPoint()
    {
        if (!isFinishMission)
        {
            isFinishMission = true;
            if (currentGameModel == GameModel.missionModel)
            {
                //完成关卡
                if (!GuideService.isGuide)
                {
                    GameRuntimeData.levalResultData = new LevelData();
                    GameRuntimeData.levalResultData.levelID = GameRuntimeData.levelMapModelInfo.mapID;
                    GameRuntimeData.levalResultData.isLock = false;
                    GameRuntimeData.levalResultData.isPass = true;
                    // Value is the fraction of the limit still left: with a limit of 60 s and 36 s
                    // left, 0.6 gives 3 stars through GetStarNumber.
                    GameRuntimeData.levalResultData.getStarNum = GetStarNumber(levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit);
                    // Time used in hundredths of a second: limit 60 and 36 left gives (60 − 36) ×
                    // 100 = 2400.
                    GameRuntimeData.levalResultData.useTime = (int)((GameRuntimeData.levelMapModelInfo.levelTimeLimit - levelTimer.LeftCountTime) * 100);
                    Debug.Log("Pass Time: " + GameRuntimeData.levalResultData.useTime);
                    GameRuntimeData.isCheckHeightResult = true;
                    UIManager.Instance.HideWindow("TouchControllUIWindow");
                    // Passing a level gives back one stamina point.
                    MonoSingleton<StaminaChangeController>.Instance.SetStaminaNum(UserData.Stamina + 1);
                    SetTimeout.add(1.0f, delegate()
                    {
                        if (GameRuntimeData.levelMapType == LevelMapType.TraditionalForest)
                        {
                            UIManager.Instance.OpenWindow<LevelPassWindow>();
                        }
                        else if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
                        {
                            UIManager.Instance.OpenWindow<HallowmasLevelPassWindow>();
                        }
                        Singleton<ItemUnLockController>.Instance.LevelPassCondition();
                    }, true, true);
                }
                else
                {
                    // During the guide no result data is built; the guide is simply ended.
                    GuideService.getInstance().EndGuide();
                }
            }

            else if (currentGameModel == GameModel.playRecord_mission)
            {
                TouchControllUIWindow win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
                if (win)
                {
                    win.Button_pause(true);
                }
            }
            // The timer is stopped whenever the end point is first reached, in any mode.
            if (levelTimer != null)
            {
                levelTimer.StopTimer();
            }
        }
    }

    /// <summary>
    /// 关卡超时
    /// </summary>
    public void missionTimeOut()
    {
        // Timeout follows the mission death path: replay kit stopped, controls hidden, death
        // window opened with the timeout text, and the player killed.
        GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.StopAndPlay, GoReplayKit.ReplayKitEvent.StopAndPlay);
        UIManager.Instance.HideWindow("TouchControllUIWindow");
        GameRuntimeData.isTimeOut = true;
        UIManager.Instance.OpenWindow<DeathAndResurgenceWindow>(delegate(UIWindowBase win)
        {
            DeathAndResurgenceWindow w = (DeathAndResurgenceWindow)win;
            w.SetShowContent_Text(UILangLocalManager.GetText("timeOut"));
        });
        player.setDie();
        GameRuntimeData.isCheckHeightResult = true;
        isStart = false;
        UIManager.Instance.HideWindow("TouchControllUIWindow");
    }

    /// <summary>
    /// Value is the fraction of time left, so finalValue is the fraction used: at most 0.5 gives 3
    /// stars, up to 0.7 gives 2, below 1.0 gives 1, and using the whole limit gives 0. For example,
    /// 0.35 left gives 0.65 used and 2 stars.
    /// </summary>
    public int GetStarNumber(float value)
    {
        float finalValue = (1 - value);
        if (finalValue <= 0.5f)
        {
            return 3;
        }
        else if (finalValue > 0.5f && finalValue <= 0.7f)
        {
            return 2;
        }
        else if (finalValue < 1.0f)
        {
            return 1;
        }
        return 0;
    }

    public void StartLevelTimer()
    {
        // Any running timer is destroyed first, so at most one level timer exists; the new one
        // fires missionTimeOut once after levelTimeLimit seconds.
        if (levelTimer != null)
        {
            levelTimer.DestroyTimer();
            levelTimer = null;
        }
        levelTimer = TimerCallBackUtility.SetCallOnceTimer(GameRuntimeData.levelMapModelInfo.levelTimeLimit, delegate()
        {
            instance.missionTimeOut();
        });
        levelTimer.name = "levelTimer";
    }

    public void StopLevelTime()
    {
        if (levelTimer != null)
        {
            levelTimer.DestroyTimer();
            levelTimer = null;
        }
    }

    public void PauseLevelTimer(bool pause)
    {
        // Does nothing when no level timer exists, as in endless mode.
        if (levelTimer != null)
        {
            if (pause)
            {
                levelTimer.PauseTimer();
            }
            else
            {
                levelTimer.StartTimer();
            }
        }
    }

    public void Update()
    {
        // Queued events go out before the isStart check, so they are delivered on menus too.
        dispatchTheadEvent();
        // The flag makes the failure hint appear once; while it is true, as GameManager.Start
        // leaves it, the check is skipped.
        if (!isShowNetworkDialog && GALMETOR.NetworkManager.Instance.networkState == NetworkState.FaildToConnect)
        {
            isShowNetworkDialog = true;
            ShowSmallHintDialog("FaildToConnectServer");
        }
        if (!isStart)
        {
            return;
        }
        // Order matters: time first so replay lookups use this frame's clock, then distance before
        // score because calcScore reads currentPlayerPos.
        calcTime();
        calcDistance();
        calcScore();
        dieLogic();
        if (currentGameModel == GameModel.playRecord_endless || currentGameModel == GameModel.playRecord_mission)
        {
            // Smoothing towards the upcoming record runs before the records due now are applied.
            aheadSync();
            playerRecord();
        }
        MadRunTimerLogic();
    }

    public void FixedUpdate()
    {
        if (!isStart)
        {
            return;
        }
    }

    /// <summary>
    /// 死亡逻辑
    /// </summary>
    private void dieLogic()
    {
        // Being caught by the monster counts only in endless, PVP and endless replay; falling
        // below y = −150 counts in every mode once the player has left its start state.
        if (currentGameModel == GameModel.endlessModel || currentGameModel == GameModel.PVPModel || currentGameModel == GameModel.playRecord_endless)
        {
            if (monster.isJudgeDie())
            {
                player.setDie();
                PlayerDie();
                // Logs the death as an operation for the playback service.
                PlayerbackService.getInstance().addOperationRecord(OperaType.playerDie);
            }
        }
        if (!Player.isStartState)
        {
            if (Player.transform.position.y < -150f)
            {
                player.setDie();
                PlayerDie();
                PlayerbackService.getInstance().addOperationRecord(OperaType.playerDie);
            }
        }
    }
    /// <summary>
    /// 得到钻石，金钱
    /// </summary>
    /// <param name="coinType"></param>
    /// <param name="scoreNumber"></param>
    public void getCoin(coinType coinType, int scoreNumber)
    {
        if (coinType == coinType.diamond)
        {
            // A diamond always adds exactly 1, whatever scoreNumber is.
            GameRuntimeData.GetDiamondNum += 1; ;                
        }
        else
        {
            // While the monster is in BeforeMadRun, each coin also adds 2 to MadRunAward, which
            // calcScore weights at 100.
            if (monster.monsterCurrentState == MonsterState.BeforeMadRun)
            {
                GameRuntimeData.MadRunAward += 2;
                GameRuntimeData.GetCoinNum += scoreNumber;
            }
            else
            {
                GameRuntimeData.GetCoinNum += scoreNumber;
            }
        }
    }
    /// <summary>
    /// 计算距离
    /// </summary>
    public void calcDistance()
    {
        if (Player.transform.position.x > currentPlayerPos)
        {
            currentPlayerPos = Player.transform.position.x;
            // Distance is x / 10 truncated: x = 1234 gives 123.
            GameRuntimeData.MaxDistance = (int)(currentPlayerPos / 10);
        }
    }
    /// <summary>
    /// 计算分数
    /// </summary>
    public void calcScore()
    {
        // Example: x = 1234, 5 coins, award 2, 1 diamond gives 123 + 500 + 200 + 1000 = 1823.
        GameRuntimeData.HighScore = (int)(currentPlayerPos / 10) + GameRuntimeData.GetCoinNum * 100 + GameRuntimeData.MadRunAward * 100 + GameRuntimeData.GetDiamondNum * 1000;
    }
    /// <summary>
    /// 计算时间
    /// </summary>
    public void calcTime()
    {
        currentTime += Time.deltaTime;
        GameRuntimeData.TimeCost += Time.deltaTime;
    }
    /// <summary>
    /// 角色的回放
    /// </summary>
    public void playerRecord()
    {
        // Pulls every record due at currentTime in a loop, so several records falling into one
        // frame are all applied in order.
        OperationRecord or;
        while ((or = PlayerbackService.getInstance().loadOneOperationRecord(currentTime)) != null)
        {
            syncState(or);
            switch (or.operaType)
            {
                case OperaType.Shoot:
                    Player.Shoot();
                    break;
                case OperaType.Shoot_left:
                    Player.Shoot_left();
                    break;
                case OperaType.Break:
                    Player.Break();
                    break;
                case OperaType.shrink:
                    Player.shrink();
                    break;
                case OperaType.Extend:
                    Player.Extend();
                    break;
                case OperaType.stay:
                    Player.unExtend();
                    break;
                case OperaType.swingLeft:
                    Player.swing(lineForceDir.left);
                    break;
                case OperaType.swingRight:
                    Player.swing(lineForceDir.right);
                    break;
                case OperaType.swingStop:
                    Player.swing(lineForceDir.stop);
                    break;
                case OperaType.resurgence:
                    Player.setResurgence();
                    break;
                // gameOver runs the full PlayerDie flow with its UI, while playerDie only sets the
                // player's dead state.
                case OperaType.gameOver:
                    GameLogicManager.instance.PlayerDie();
                    break;
                case OperaType.playerDie:
                    Player.setDie();
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 读取记录数据
    /// </summary>
    /// <param name="or"></param>
    private void syncState(OperationRecord or)
    {
        // Velocity is copied from the record only when its time is within 1 s of the round clock.
        if (Mathf.Abs(or.currentTime - currentTime) > 1)
        {
            return;
        }
        Player.rigidBody2D.velocity = or.speed;
    }

    /// <summary>
    /// Interpolation state: the record being approached, the time gap to it when chosen, and the
    /// player's position and velocity at that moment.
    /// </summary>
    private OperationRecord aheadOR;
    private float aheadTimeSpace = 0;
    private Vector3 oldPos;
    private Vector3 oldSpeed;
    /// <summary>
    /// 预先读取数据，让读取更平滑
    /// </summary>
    private void aheadSync()
    {
        // A new target is taken only when the record found 0.15 s ahead changes; its gap and the
        // start position are captured then.
        if (PlayerbackService.getInstance().loadOneOperationRecordBYAhead(currentTime + aheadSyncTime) != aheadOR)
        {
            aheadOR = PlayerbackService.getInstance().loadOneOperationRecordBYAhead(currentTime + aheadSyncTime);
            if (aheadOR != null)
            {
                aheadTimeSpace = aheadOR.currentTime - currentTime;
                oldPos = Player.transform.localPosition;
                oldSpeed = Player.rigidBody2D.velocity;
            }
        }
        if (aheadOR != null)
        {
            // Elapsed time since the target was chosen, clamped to the gap. With a gap of 0.15 and
            // 0.05 remaining, passTime is 0.10 and passPro is about 0.67, two thirds of the way
            // from oldPos to the record.
            float passTime = Mathf.Clamp(aheadTimeSpace - (aheadOR.currentTime - currentTime), 0, aheadTimeSpace);

            float passPro = passTime / aheadTimeSpace;

            // Skips the move when no time has passed, which includes a zero gap where passPro
            // would not be a usable number.
            if (passTime > 0)
            {
                Vector3 endPos = Vector3.Lerp(oldPos, aheadOR.pos, passPro);
                // Velocity is set to this step's displacement towards the interpolated position.
                Vector3 speed = endPos - Player.transform.localPosition;

                Player.rigidBody2D.velocity = speed;

                Player.transform.localPosition = endPos;
                Player.transform.localEulerAngles = Vector3.Lerp(Player.transform.localEulerAngles, aheadOR.angle, passPro);
            }
        }
    }
    /// <summary>
    /// 获得当前的记录数据
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public OperationRecord saveState(OperaType type)
    {
        // Captures the same fields that syncState and aheadSync read back: time, velocity, local
        // position and angles.
        return new OperationRecord() { 
            currentTime = currentTime, 
            operaType = type, 
            speed = Player.rigidBody2D.velocity,
            pos = Player.transform.localPosition,
            angle = Player.transform.localEulerAngles
        };
    }

    private void ShowLoadingDialog(params object[] pars)
    {
        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>(delegate(UIWindowBase win)
        {
            ShowWaringDialogWindow showLoadingDialogWin = (ShowWaringDialogWindow)win;
            showLoadingDialogWin.ShowInTop();
            // The first argument is a text key; an optional second one is parsed as a bool and
            // defaults to true.
            showLoadingDialogWin.Initialize(UILangLocalManager.GetText(pars[0].ToString()), pars.Length > 1 ? bool.Parse(pars[1].ToString()) : true);
        });
    }

    private void ShowSmallHintDialog(params object[] pars)
    {
        // Arguments after the key become formatting arguments for the localized text, and an empty
        // array when only the key is given.
        object[] temp = new object[0];
        if (pars.Length > 1)
        {
            temp = new object[pars.Length - 1];
            for (int i = 1; i < pars.Length; i++)
            {
                temp[i - 1] = pars[i];
            }
        }
        UIManager.Instance.OpenWindow<SmallHintWindow>(delegate(UIWindowBase win)
        {
            SmallHintWindow showDialogWin = (SmallHintWindow)win;
            showDialogWin.ShowInTop();
            showDialogWin.Initialize(1.5f, UILangLocalManager.GetText(pars[0].ToString(), temp));
        });
    }

    private void OnShareSuccess(params object[] obj)
    {
        // Only the first share is processed, and IsShared is set before the request goes out; a
        // result of −1 skips refreshing player info.
        if (!UserData.IsShared)
        {
            UserData.IsShared = true;
            ShareGameNet net = NetworkManager.Instance.GetMessageController<ShareGameNet>();
            net.ShareComplete((int diamodNum) =>
            {
                if (diamodNum != -1)
                {
                    LoginMessageNet loginNet = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
                    loginNet.GetPlayerInfo(() =>
                    {
                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    });
                }
            });
        }
    }
    public void receviceTheadEvent(Enum type, params object[] args)
    {
        TheadEvent theadEvent;

        theadEvent = new TheadEvent();
        theadEvent.type = type;
        theadEvent.args = args;

        // Events are only stored here and are dispatched in order by the next Update.
        eventList.Add(theadEvent);
    }
    public void dispatchTheadEvent()
    {
        // Count is read on every pass, so events added by handlers during dispatch are sent in the
        // same pass before Clear empties the list.
        for (int i = 0; i < eventList.Count; i++)
        {
            GlobalEvent.DispatchEvent(eventList[i].type, eventList[i].args);
        }
        eventList.Clear();
    }

    public void MainMenuMusic()
    {
        if (currentGameModel == GameModel.missionModel && isStart && GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
        {
            AudioManager.Instance.PlayMusic("Light_Sound_Halloween", true);
        }
        else
        {
            // The integer Random.Range excludes its upper bound, so this picks 1 to 3;
            // MadRunMusic's range picks 1 or 2.
            int index = UnityEngine.Random.Range(1, 4);
            AudioManager.Instance.PlayMusic("mainMenu" + index, true);
        }
    }

    public void MadRunMusic()
    {
        int index = UnityEngine.Random.Range(1, 3);
        AudioManager.Instance.PlayMusic("madRun" + index, true);
    }

    public void AddMadRunEnergy(float energy)
    {
        // Energy is collected only outside a mad run; once the total passes 8000 it resets to 0
        // and any surplus is dropped, so 7990 + 20 starts a run with 0 carried over.
        if (!GameRuntimeData.IsMadRun)
        {
            GameRuntimeData.MadRunEnergy += energy;
            if (GameRuntimeData.MadRunEnergy > 8000f)
            {
                GameRuntimeData.MadRunEnergy = 0;
                SetMadRun();
            }
        }
    }

    private void SetMadRun()
    {
        MadRunMusic();
        MapManager.instance.playerLuoShi();
        GameRuntimeData.IsMadRun = true;
        // The 20 s run length matches the 20 s given to each of the four props below.
        GameRuntimeData.MadRunLastTime = 20f;
        GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, true);
        monster.changState(MonsterState.MadRun);
        player.m_propService.AcquireProp(PropType.Invincible, 20f);
        player.m_propService.AcquireProp(PropType.Magnet, 20f);
        player.m_propService.AcquireProp(PropType.MoreCoin, 20f);
        player.m_propService.AcquireProp(PropType.Quickness, 20f);
        cameraServer.instance.ToHighGameCameraSize();
    }

    public void MadRunTimerLogic()
    {
        if (GameRuntimeData.IsMadRun)
        {
            // Counts down with deltaTime; once it drops below 0 the monster, camera and tips
            // return to normal.
            GameRuntimeData.MadRunLastTime -= Time.deltaTime;
            if (GameRuntimeData.MadRunLastTime < 0)
            {
                GameRuntimeData.IsMadRun = false;
                GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
                monster.changState(MonsterState.Normal);
                cameraServer.instance.ToLowGameCameraSize();
                AudioManager.Instance.PlayMusic("mainMusic", true);
                MainMenuMusic();
            }
        }
    }

    public static bool NetWorkStateCheck(bool isShowTip = false)
    {
        // Test mode skips both checks; otherwise connection is checked before login, with an
        // optional hint for whichever fails first.
        if (UserData.TestModel)
        {
            return true;
        }
        if (NetworkManager.Instance.networkState != NetworkState.Connected)
        {
            if (isShowTip)
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
            }
            return false;
        }
        if (!UserData.IsLoginSucess)
        {
            if (isShowTip)
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "pleaseloginout");
            }
            return false;
        }
        return true;
    }
}
