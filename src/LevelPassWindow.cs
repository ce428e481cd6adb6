/*
 * Shows the result screen after a level is cleared and drives everything that happens until the
 * player leaves it. OnAwake attaches the star effects and reads three GameValueConfig entries
 * once. Initialize runs when the window opens: it records the result against the player's best,
 * hides every result panel and sets the share reward text. OnShowWindowEnd then sends analytics,
 * uploads the result, saves locally and starts SetStarNumber, which reveals the stars, then the
 * time or record badge, then the buttons, on a fixed timeline. The next-level and exit buttons
 * each hide this window before starting the following level or returning to a menu window.
 */
using GoReplayKit;
using GALMETOR;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通关窗口显示
/// </summary>
public class LevelPassWindow : UIWindowBase
{
    /// <summary>
    /// Star objects in display order; SetStarNumber indexes the first getStarNum entries, so the
    /// list must hold at least as many entries as the highest star count.
    /// </summary>
    public List<GameObject> startsUIList = new List<GameObject>();
    public Text timer_Text;
    public GameObject timer_Image;
    public DoTweenAnimtions record_breaking_Image_Anim;

    public GameObject info;
    public GameObject buttons;
    public GameObject button_NextLevel;
    public Text Text_share_Diamond;

    /// <summary>
    /// Result of the finished level, copied from GameRuntimeData in Initialize and read later by
    /// the coroutines and button handlers.
    /// </summary>
    private LevelData levalData;
    /// <summary>
    /// Chooses whether SetStarNumber shows the record-breaking animation or the plain timer image.
    /// </summary>
    private bool isRecord_breaking;

    /// <summary>
    /// Looked up by key in OnAwake and later dereferenced without a null check, so the config table
    /// must contain all three keys.
    /// </summary>
    private GameValueConfig unlockEndlessModelNeedPassLevelConf;
    private GameValueConfig showEvaluateDialogWindowLevelConf;
    private GameValueConfig dayFirstShareDiamondNumConf;

    private GameObject uifx_jsjm01;

    protected override void OnAwake()
    {
        for (int j = 0; j < startsUIList.Count; j++)
        {
            // Two effect objects are attached to each star once at awake time, not on every
            // showing.
            GetInstanceObject.GetInstance(startsUIList[j], "uifx_jsxx02");
            GetInstanceObject.GetInstance(startsUIList[j], "uifx_jsxx01");
        }

        // Kept so Initialize can hide it and SetStarNumber can switch it on again 0.3 seconds into
        // the star sequence.
        uifx_jsjm01 = GetInstanceObject.GetInstance(windowRoot, "uifx_jsjm01");

        List<GameValueConfig> gameValueConfs = ConfigDataManager.GetConfig<GameValueConfig>();
        unlockEndlessModelNeedPassLevelConf = Utils.GetItemFromFieldValue<GameValueConfig>(gameValueConfs, "key", "unlockEndlessModelNeedPassLevel");
        showEvaluateDialogWindowLevelConf = Utils.GetItemFromFieldValue<GameValueConfig>(gameValueConfs, "key", "showEvaluateDialogWindowLevel");
        dayFirstShareDiamondNumConf = Utils.GetItemFromFieldValue<GameValueConfig>(gameValueConfs, "key", "dayFirstShareDiamondNum");
    }

    public override void Initialize()
    {
        SDKManager.Instance.LogEvent("通关关卡模式", GameRuntimeData.levelMapModelInfo.mapID.ToString());
        SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 0, GameRuntimeData.levalResultData.getStarNum);
        // Hidden on every opening so the effect starts again when SetStarNumber activates it.
        uifx_jsjm01.SetActive(false);

        levalData = GameRuntimeData.levalResultData;
        // useTime is in hundredths of a second, as OnShowWindowEnd divides it by 100; for example,
        // 4550 is 45.5 seconds.
        timer_Text.text = Utils.GetTimeFormat(levalData.useTime);

        //记录是否玩家最短用时的记录数据，没有直接保存第一局的记录
        if (UserData.playerLevelData.ReplacePlayerLevelData(GameRuntimeData.levelMapType, levalData))
        {
            // This flag only picks the badge shown later; the stored best result is updated inside
            // ReplacePlayerLevelData itself.
            isRecord_breaking = true;
        }
        else
        {
            isRecord_breaking = false;
        }

        // Every result panel starts hidden; SetStarNumber reveals them step by step after the show
        // animation ends.
        record_breaking_Image_Anim.gameObject.SetActive(false);
        timer_Image.SetActive(false);
        info.SetActive(false);
        buttons.SetActive(false);
        // The share reward label shows only while the user has not shared yet, and displays the
        // configured count, so a value of 20 reads "+20".
        if (!UserData.IsShared)
        {
            Text_share_Diamond.gameObject.SetActive(true);
            Text_share_Diamond.text = "+" + dayFirstShareDiamondNumConf.value;
        }
        else
        {
            Text_share_Diamond.gameObject.SetActive(false);
        }
        // Stored in GameRuntimeData so it outlives this window; Button_exit logs it after
        // returning to the menu.
        GameRuntimeData.levalShowUnlockFXData = UserData.playerLevelData.UnlockNextLevelUseStarNumber(GameRuntimeData.levelMapType);
        // The diamond flight effect plays only for a three-star result, and only while
        // isCaculateFirst3Star is set.
        if (GameRuntimeData.isCaculateFirst3Star)
        {
            if (levalData.getStarNum == 3)
            {
                StartCoroutine(DiamondAward());
                StartCoroutine(DiamondAward());
            }
        }
        ADRewardService.PlayInterstitialADInLevel();
       

    }

    /// <summary>
    /// Plays five diamond effects 0.2 seconds apart. Each effect starts 500 units above the timer
    /// image, fades and scales in over 0.5 seconds, and follows a Bezier path down to the image. On
    /// arrival it goes back to the pool and leaves a hit effect that is destroyed 0.5 seconds
    /// later.
    /// </summary>
    IEnumerator DiamondAward()
    {
        Vector3 pos = timer_Image.transform.position;
        for (int i = 0; i < 5; i++)
        {
            AudioManager.Instance.PlaySFX("getDiamond");
            GameObject effect = ObjectPool.instance.getInstance("fx_diamond", GetInstanceObject.GetPrefab("fx_diamond"));
            effect.transform.localScale = new Vector3(3, 3, 3);
            effect.transform.SetParent(windowRoot.transform);
            effect.SetActive(true);
            effect.transform.position = pos;
            // The start point is set 500 units above the target so the Bezier move has a distance
            // to travel.
            effect.transform.position = effect.transform.position + new Vector3(0,500, 0);
            AnimSystem.UguiAlpha(effect, 0, 1, 0.5f, InteType.Linear,true);
            AnimSystem.Scale(effect, Vector3.one, 0.5f, InteType.Linear);
            // The effect is passed as the last argument, so it comes back as objs[0] in the
            // completion callback.
            AnimSystem.BezierMove(effect, effect.transform.position, pos, 0.5f, InteType.InQuad,false,PathType.Bezier3,new float[2] { 500,500}, (object[] objs) =>
             {
                 ObjectPool.instance.destroy_usePool((GameObject)objs[0]);
                 GameObject xj = GetInstanceObject.GetInstance(timer_Image, "fx_sjs18");
                 GameObject.Destroy(xj, 0.5f);
             }, effect);
            yield return new WaitForSeconds(0.2f);
        }
       
    }


    /// <summary>
    /// 窗口显示结束
    /// </summary>
    protected override void OnShowWindowEnd()
    {

        //直接在这里停止录屏暂停录屏并且播放视频
        GlobalEvent.DispatchEvent(ReplayKitEvent.StopAndPlay, ReplayKitEvent.StopAndPlay);

        SDKManager.Instance.LogEvent("通过时获得的水晶数量", GameRuntimeData.levelMapModelInfo.mapID.ToString() + "|" + levalData.getStarNum.ToString() + "|");

        // Converts hundredths to seconds for the analytics buckets and BAManager.
        float time = levalData.useTime / 100.0f;
        float timeLimit = 50;

        string timeInfo = "40s-50s";

        // Maps 1 to 3 widen the third bucket to 60 seconds. For example, 55 seconds on map 2 logs
        // the "40s-1min" bucket, while 55 seconds on map 5 matches no branch and logs no
        // distribution event.
        if (GameRuntimeData.levelMapModelInfo.mapID == 1 || GameRuntimeData.levelMapModelInfo.mapID == 2 || GameRuntimeData.levelMapModelInfo.mapID == 3)
        {
            timeLimit = 60;
            timeInfo = "40s-1min";
        }
        if (time < 20)
        {
            SDKManager.Instance.LogEvent("通过时间分布<20s", GameRuntimeData.levelMapModelInfo.mapID.ToString());

        }
        else if (time <40)
        {
            SDKManager.Instance.LogEvent("通过时间分布20-40s", GameRuntimeData.levelMapModelInfo.mapID.ToString());

        }
        else if (time < timeLimit)
        {
            SDKManager.Instance.LogEvent("通过时间分布"+ timeInfo, GameRuntimeData.levelMapModelInfo.mapID.ToString());

        }


        // Reports the level end with the time in seconds, not hundredths.
        BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID, true, time); 



        GameLevelSettlementNet net = NetworkManager.Instance.GetMessageController<GameLevelSettlementNet>();
        // A positive awardDiamond means this result took the top spot. The amount is kept in
        // GameRuntimeData.getTopAwardDiamond, where LevelTopPlayerInfoShow picks it up for its
        // award animation and resets it to zero. The replay is sent unless the current game is
        // itself a replay.
        net.SendLevelData(GameRuntimeData.levelMapType, levalData, (int awardDiamond) =>
         {
             if (awardDiamond > 0)
             {
                 Debug.Log("成为擂主，上传记录");
                 GameRuntimeData.getTopAwardDiamond = awardDiamond;
                 SDKManager.ItemChangeEvt("item_incoming", "精灵石", awardDiamond, "成为关卡擂主奖励精灵石");
                 if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_mission)
                 {
                     PlaybackController.Instance.SaveAndSendData(GameModel.missionModel);
                 }
             }
         });
        // Runs straight after the request is sent, without waiting for the server callback.
        UserData.playerLevelData.SavePlayerLevelDataToLocal();

        StartCoroutine(SetStarNumber(levalData.getStarNum));

    }



    /// <summary>
    /// Timeline: hide all stars, wait 0.3 seconds, show the effect, wait 0.25 seconds, then show
    /// one star every 0.35 seconds, wait 0.4 seconds for info, then the badge, wait 0.4 seconds,
    /// then the buttons. With three stars and no record, the buttons appear 2.4 seconds after
    /// start; a record adds 0.2 seconds.
    /// </summary>
    IEnumerator SetStarNumber(int num)
    {
        for (int i = 0; i < startsUIList.Count; i++)
        {
            startsUIList[i].SetActive(false);
        }
        yield return new WaitForSeconds(0.3f);

        uifx_jsjm01.SetActive(true);

        yield return new WaitForSeconds(0.25f);
        for (int i = 0; i < num; i++)
        {
            // The sound rises with each star: "combo-01", "combo-02", "combo-03".
            AudioManager.Instance.PlaySFX("combo-0" + (i + 1));
            startsUIList[i].SetActive(true);
            yield return new WaitForSeconds(0.35f);
        }

        yield return new WaitForSeconds(0.4f);
        info.SetActive(true);
        if (isRecord_breaking)
        {
            yield return new WaitForSeconds(0.2f);
            record_breaking_Image_Anim.gameObject.SetActive(true);
            record_breaking_Image_Anim.PlayAnim("anim", record_breaking_Image_Anim.transform);
        }
        else
        {
            timer_Image.SetActive(true);
        }
        yield return new WaitForSeconds(0.4f);
        buttons.SetActive(true);
        // Opens the rating dialog once per user ID; the PlayerPrefs flag is set before the window
        // opens. Because the check adds one to levelID, a config value of 5 first triggers on
        // levelID 4.
        if (levalData.levelID + 1 >= showEvaluateDialogWindowLevelConf.value && PlayerPrefs.GetInt("showEvaluateDialogWindow" + UserData.ID, 0) == 0)
        {
            PlayerPrefs.SetInt("showEvaluateDialogWindow" + UserData.ID, 1);
            UIManager.Instance.OpenWindow<EvaluateDialogWindow>();
        }

        // Tells the player about an item unlocked by this result, if any.
        if (GameRuntimeData.unlockItem != null)
        {
            UIManager.Instance.OpenWindow<UnlockItemTipWindow>((win) =>
             {
                 (win as UnlockItemTipWindow).Initialize(GameRuntimeData.unlockItem);

             });
        }


        // The next-level button shows only when the next map exists and the highest unlocked level
        // is beyond the one just played.
        if (LevelMapController.Instance.GetMapLevelData(GameRuntimeData.levelMapType, GameRuntimeData.levelMapModelInfo.mapID + 1) != null &&
                           UserData.playerLevelData.GetUnlockTopLevelData(GameRuntimeData.levelMapType).levelID > levalData.levelID)
        {
            button_NextLevel.SetActive(true);
        }
        else
        {
            button_NextLevel.SetActive(false);
        }

    }

    void ShowNextLevelButtonAboutLock()
    {
        if (((PlayerPrefs.GetInt("DiffDeblocking", 4)) * 5) > (levalData.levelID + 1))
        {
            button_NextLevel.SetActive(true);
        }
        else
        {
            button_NextLevel.SetActive(false);

        }
    }

    public void Button_share()
    {

        // Ignores taps while a camera fade is running.
        if (CameraFade.Instance.isFading)
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button");
        ShareSDKController.Instance.ShareGame();

    }

    public void Button_NextLevel()
    {
        // Ignores taps during a window transition, so the next level cannot be started twice.
        if (UIManager.Instance.IsHaveWindowChanging())
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button");
        {
            PlayerLevelDataNet net = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
            // Asks for the next level's top-owner data before the fade starts.
            net.GetPlayerLevelTopOwnerData(levalData.levelID + 1);
            CameraFade.Instance.FadeInToOut(0.3f, 0.3f, 0.3f, () =>
            {


                // The order is fade, then hide, then point levelMapModelInfo at levelID + 1 before
                // GameStart, so the game loads the next level. The touch UI and level timer start
                // here only when no guide is starting.
                UIManager.Instance.HideWindow(this, () =>
                {
                    GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(GameRuntimeData.levelMapType, levalData.levelID + 1);
                    GameLogicManager.instance.currentGameModel = GameModel.missionModel;
                    if (!GuideService.getInstance().JudgeIsStartGuide())
                    {
                        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                        GameLogicManager.instance.StartLevelTimer();
                    }
                    GameLogicManager.instance.GameStart();
                });
            });
        }
    }

    /// <summary>
    /// 退出
    /// </summary>
    public void Button_exit()
    {
        AudioManager.Instance.PlaySFX("button");
        // GamePlay is called before the window hides. The mode is set to endlessModel before
        // backMainMenu, and only then is the next menu window chosen.
        GameLogicManager.instance.GamePlay();
        UIManager.Instance.HideWindow(this, () =>
        {
            CameraFade.Instance.FadeInToOut(0.3f, 0.6f, 0.5f, () =>
            {
                GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
                GameLogicManager.instance.backMainMenu();
                Debug.Log("levalData.levelID: " + levalData.levelID);
                Debug.Log("  GameData.levalShowUnlockFXData :" + GameRuntimeData.levalShowUnlockFXData);
                Debug.Log("关卡ID： " + GameRuntimeData.levelMapModelInfo.mapID + "  Config.unlockEndlessModelNeedPassLevel: " + unlockEndlessModelNeedPassLevelConf.value);
                // Maps of HallowmasType return to their own window.
                if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
                {

                    UIManager.Instance.OpenWindow<HallowmasWindow>();

                }
                else
                {

                    // ShowPlayModelWindow opens only when the finished map comes just before the
                    // endless unlock threshold and the isShowUnlockEndlessFX flag is still 0. For
                    // example, a config value of 10 matches mapID 9.
                    if (GameRuntimeData.levelMapModelInfo.mapID == unlockEndlessModelNeedPassLevelConf.value - 1 && PlayerPrefs.GetInt("isShowUnlockEndlessFX", 0) == 0)
                    {
                        UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
                    }
                    else
                    {

                        UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
                    }
                }
            });
        });

    }


    public override void Button_Exit()
    {

    }



}
