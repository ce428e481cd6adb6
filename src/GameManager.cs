/*
 * Bootstraps the game scene. Awake sets the instance, finds GameLogicManager on the same object,
 * sets up localization and the map manager object, and reads the test flag from config. It then
 * loads local data and starts the controllers. Start, which Unity calls after the Awake calls,
 * loads the map, connects to the network and sets up the logic manager's first window and
 * character. Application pause, quit and one debug key are handled here, and pausing forwards to
 * the logic manager's time scale.
 */
using UnityEngine;
using GALMETOR;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    GameLogicManager logic;
    public static GameManager instance;

    void Awake()
    {
        instance = this;
        // GamePause uses this reference, so GameLogicManager has to be on the same GameObject.
        logic = GetComponent<GameLogicManager>();
        Debug.Log("Application.persistentDataPath  :" + Application.persistentDataPath);
        UILangLocalManager.Initialize(Application.systemLanguage);
        GetInstanceObject.GetInstance("mapManager");
        List<GameValueConfig> configList = ConfigDataManager.GetConfig<GameValueConfig>();
        // Test mode is on only when the config value for testModel equals 1.
        UserData.TestModel = GALMETOR.Utils.GetItemFromFieldValue(configList, "key", "testModel").value == 1;
        Debug.Log(" UserData.testModel : " + UserData.TestModel);
        //个人数据
        if (UserData.TestModel)
        {            
            // Diamonds come from PlayerPrefs only in test mode; the high score is always loaded
            // locally.
            UserData.DiamondNumber = PlayerPrefs.GetInt("DiamondNumber", 0);
        }
        UserData.HighScore = PlayerPrefs.GetInt("HighScore", 0);
        
        UserData.playerLevelData.LoadPlayerLevelDataFromLocal();

        Singleton<ItemUnLockController>.Instance.Initialize();
        Singleton<PlayerPartUnlockDataController>.Instance.Initialize();
        LoginController.Initialize();
        IABPayManager.Init();
    }

    void Start()
    {
        MapManager.instance.LoadPrefab();
        MapManager.instance.Init();
        GALMETOR.NetworkManager.Instance.Initialize((IPEndPortType)(int)Singleton<SettingConfigController>.Instance.GetData("IPEndPortType").GetValue());
        GameLogicManager.instance.UIWindowToInit();
        GameLogicManager.instance.Initialize();
        // Suppresses the connection failure hint that GameLogicManager.Update would otherwise
        // show.
        GameLogicManager.instance.isShowNetworkDialog = true;
        Debug.Log("设备语言：" + Application.systemLanguage);
        ControlModelChooseWindow.CheckIsOpenControlModelChooseWindow();
        GoIntoUIEffectShow.Instance.Initialize();
        MonoSingleton<StaminaChangeController>.Instance.Initialize();
        HeartbeatMessageController.Instance.StartRun();
        DiamondRewardsReceiveNet diamonds = GALMETOR.NetworkManager.Instance.GetMessageController<DiamondRewardsReceiveNet>();
        RankingChangeNoticeReceiveNet rank = GALMETOR.NetworkManager.Instance.GetMessageController<RankingChangeNoticeReceiveNet>();
        PVPSettleAccountsRecevieNet result = GALMETOR.NetworkManager.Instance.GetMessageController<PVPSettleAccountsRecevieNet>();
    }

    void OnApplicationPause(bool isPause)
    {
        Debug.Log("OnApplicationPause:" + isPause);
        GamePause(isPause);
    }

    public void GamePause(bool isPause)
    {
        Debug.Log("GamePause : " + isPause);
        if (isPause)
        {
            // While paused the frame rate drops to 1 and audio is switched off; resuming restores
            // 60 fps and timeScale 1.
            Application.targetFrameRate = 1;
        }
        else
        {
            Application.targetFrameRate = 60;
        }
        AudioManager.Instance.SwitchAudioListener(!isPause);
        if (!isPause)
        {
            logic.GamePlay();
        }
        else
        {
            logic.GamePause();
        }
    }

    void OnApplicationQuit()
    {
        // A mission quit is reported with one of two state codes, chosen by whether a round is
        // still running.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            if (GameLogicManager.instance.isStart)
            {
                SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 2, 0);
            }
            else
            {
                SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 3, 0);
            }
        }
        SDKManager.AppStateEvt("playtime_end");

        LoginController.Logout();
        HeartbeatMessageController.Instance.Stop();
        GALMETOR.NetworkManager.Instance.CloseConnect();    
    }

    void Update()
    {
        // Pressing L opens the init-failed dialog directly.
        if (Input.GetKeyDown(KeyCode.L))
        {
            Athena_Callback.OpenInitFailedDialog();
        }
    }
}
