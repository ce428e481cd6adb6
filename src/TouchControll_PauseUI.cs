/*
 * Drives the pause panel of the in-game touch window. While enabled, it listens for diamond,
 * stamina and recovery-timer events and copies their values into its texts, and its buttons
 * resume, restart or leave the run. Start caches the TouchControllUIWindow from the UI manager's
 * cache, so Button_play depends on Start having run. Restart and exit do their real work inside a
 * camera fade callback, so the map and game-mode changes happen while the screen is faded.
 */
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

public class TouchControll_PauseUI : MonoBehaviour
{
    public Text tiLiValue;
    //记录体力恢复实时时间
    public Text timer;
    //归零倒计时
    public Text showDiamondNumberText;
    //显示钻石

    public GameObject normal, end;

    /// <summary>
    /// Set once in Start and only read by Button_play, which toggles the window's normal and pause
    /// children.
    /// </summary>
    TouchControllUIWindow win;

    void Start()
    {
        win = UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>();
    }

    void OnEnable()
    {
        // Refreshed before subscribing so the diamond count is right as soon as the panel shows,
        // not only after the next UpdatePlayerInfo event.
        UpdatePlayerInfo();
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);

        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
    }

    void OnDisable()
    {
        // Each AddEvent in OnEnable has a matching RemoveEvent here, so a hidden panel stops
        // receiving updates.
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);

        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
    }



    void UpdatePlayerInfo(params object[] objs)
    {
        showDiamondNumberText.text = UserData.DiamondNumber.ToString();
    }



    /// <summary>
    /// 回放的时候根据是否跑完了所有想要表现的逻辑 如果没有跑完 就把里面的返回等按钮都显示 点击直接过图
    /// 跑完了才显示 back 按钮
    /// </summary>
    /// <param name="isEndPlayBack"></param>
    public void RecordPlayStaetShow(bool isEndPlayBack)
    {
        // Exactly one group is visible: false shows normal, true shows end.
        normal.SetActive(!isEndPlayBack);
        end.SetActive(isEndPlayBack);
    }



    void UpdatePlayerStamina(params object[] pars)
    {
        // Only the first argument is used, and the text is skipped while the field is unassigned.
        if (tiLiValue)
        {
            tiLiValue.text = pars[0].ToString();
        }
    }

    void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        if (timer)
        {
            timer.text = pars[0].ToString();
        }
    }



    public void Button_play()
    {
        AudioManager.Instance.PlaySFX("button");
        //因为可能是引导开始的按钮 所以要先激活TouchControllUIWindow
        win.normal.SetActive(true);
        win.pause.gameObject.SetActive(false);
        GameLogicManager.instance.GamePlay();
    }



    /// <summary>
    /// 回到游戏开始状态 重新开始
    /// </summary>
    public void Button_replay()
    {
        AudioManager.Instance.PlaySFX("button");
        // Checks run in order: versus mode never restarts, then stamina is tested, and only when
        // both pass does the fade and reset start.
        if (GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "PVPNoReplay");
        }
        else if (!MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
        }
        else
        {
            // Map init and game start run in the fade callback, not immediately, so the rebuild
            // happens during the fade.
            CameraFade.Instance.FadeInToOut(0.6f, 0, 0.5f, () =>
            {
                MapManager.instance.Init();
                GameLogicManager.instance.GameStart();

                if (GameLogicManager.instance.currentGameModel == GameModel.missionModel ||
                    GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
                {
                    // Logged only when the last run ended in death, tagged with the current map
                    // id.
                    if (GameRuntimeData.dataEyeLastDie == true)
                    {
                        SDKManager.Instance.LogEvent("失败后重新游戏按钮点击", GameRuntimeData.levelMapModelInfo.mapID.ToString());
                    }
                    GameLogicManager.instance.StartLevelTimer();
                }
                else
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowMonstorTips, false);
                }

                // When a guide starts, the touch window is not reopened here.
                if (!GuideService.getInstance().JudgeIsStartGuide())
                {
                    UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                }
            });
        }
    }

    /// <summary>
    /// 回到菜单
    /// </summary>
    public void Button_exit()
    {
        AudioManager.Instance.PlaySFX("button");
        // The level timer stops before every window hides and the fade begins.
        GameLogicManager.instance.StopLevelTime();
        UIManager.Instance.HideAllWindow();
        CameraFade.Instance.FadeInToOut(0.6f, 0, 0.5f, () =>
        {
            GameLogicManager.instance.GamePlay();

            // The mode is saved before being overwritten just below, because the window opened
            // afterwards depends on the mode the player was actually in.
            GameModel tempModel = GameLogicManager.instance.currentGameModel;

            //这个控制状态的是 怪物跑近了或者人物跑出任务的判断逻辑 这会还以为我们是在无尽的状态下
            //正确的状态应该是怪物追击状态
            GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
            // backMainMenu runs with the mode forced to endless. The saved mode then picks the
            // screen: endless or endless replay opens the main menu, mission or mission replay
            // opens the forest or Hallowmas level list, and anything else opens the versus
            // settlement window.
            GameLogicManager.instance.backMainMenu();

            //其实这一段逻辑应该放在这里不好 因为这些界面都会根据自己的状态显示相对应的信息的
            if (tempModel == GameModel.endlessModel || tempModel == GameModel.playRecord_endless)
            {
                UIManager.Instance.OpenWindow<MainMenuWindow>();
            }
            else if (tempModel == GameModel.missionModel || tempModel == GameModel.playRecord_mission)
            {
                // Set only on the mission path, before the level list opens.
                GameRuntimeData.isCheckHeightResult = true;
                if (GameRuntimeData.levelMapType == LevelMapType.TraditionalForest)
                {
                    UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
                }
                else
                {
                    UIManager.Instance.OpenWindow<HallowmasWindow>();
                }
            }
            else
            {
                UIManager.Instance.OpenWindow<PVPSettleAccountsWindow>();
            }
        });
    }
}
