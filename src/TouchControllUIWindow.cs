/*
 * Runs the in-game touch HUD: the control buttons, the level timer with star leaves, the monster
 * distance map and mad-run gauge, the end-point arrow and the pause entry. Initialize chooses
 * which panels show from the current game mode and finds the player, plus the monster in endless,
 * endless replay and PVP modes. OnShowWindow and OnHideWindow add and remove the global event
 * handlers for monster tips, item counts and guide commands. OnUpdate runs every frame to move map
 * markers, switch warning backgrounds and refresh the timer, arrow, gauge and effect timer. Button
 * handlers forward input to InputServer and set Animator bools on m_buttonAnims, whose indices 0
 * to 3 each belong to one button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TouchControllUIWindow : UIWindowBase
{
    public TouchControllUI_endlessScore Endless_Score;

    public Image monsterTipBG_Red;
    public Image monsterTipBG_Yellow;

    public MapTipsService mapTips;

    public GameObject buttons;

    public Text GemstonePiece_Text;
    public GameObject[] gos_Leafs;

    /// <summary>
    /// This is set only in endless, endless replay and PVP modes, and only when an object tagged
    /// "monster" exists. OnUpdate skips all map work while it is null.
    /// </summary>
    Monster monstor;
    Transform player;

    public GameObject levelTimerObj;
    public GameObject MonsterTipObj;

    public Text timeText;
    public Image timeImage;

    public TouchControll_PauseUI pause;

    public GameObject normal;

    /// <summary>
    /// Cleared each time showing ends and set again once the monster leaves its countDown or ready
    /// state. It gates the red warning.
    /// </summary>
    bool isShowMonsterTipBG;
    bool isMonstorMadRun;

    public Image progressImage;

    public Slider MadRunTips;

    public List<GameObject> normalSlider = new List<GameObject>();
    public List<GameObject> madRunSlider = new List<GameObject>();

    public GameObject normalSliderFX;
    public GameObject madSliderFX;

    /// <summary>
    /// UpdateSliderFXWhenAdd opens a 0.5-second window. SliderFXAddTimer counts it down every frame
    /// and then sets b_noAddLangTime, which lets UpdateSliderFXWhenOthers turn the normal effect
    /// off.
    /// </summary>
    private const float c_sliderFXAddTimer = 0.5f;
    private float n_sliderFXAddTimer = 0;

    private bool b_noAddLangTime = true;

    public List<Animator> m_buttonAnims = new List<Animator>();

    public override void Initialize()
    {
        normal.SetActive(true);

        pause.gameObject.SetActive(false);

        monsterTipBG_Red.gameObject.SetActive(false);
        monsterTipBG_Yellow.gameObject.SetActive(false);
        GemstonePiece_Text.gameObject.SetActive(false);

        isMonstorMadRun = false;

        // Mission and mission replay show the level timer and hide the map and monster tips.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
        {
            if (GuideService.isGuide)
            {
                player = GuideService.getInstance().guide.transform;
            }
            else
            {
                // Uses the "player" child of the local character object; during the guide, the
                // guide's own transform is used instead.
                player = (MultiplayerObjectManager.GetPlayerObject(UserData.characterID, true)).transform.Find("player");
            }
            mapTips.gameObject.SetActive(false);
            levelTimerObj.SetActive(true);
            MonsterTipObj.SetActive(false);
            Endless_Score.gameObject.SetActive(false);
        }
        else if (GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            if (GuideService.isGuide)
            {
                player = GuideService.getInstance().guide.transform;
            }
            else
            {
                player = (MultiplayerObjectManager.GetPlayerObject(UserData.characterID, true)).transform.Find("player");
            }
            // If no object carries the tag, monstor keeps its earlier value, which is null on
            // first use, and mapTips receives that value.
            GameObject monsterObj = GameObject.FindGameObjectWithTag("monster");
            if (monsterObj)
            {
                monstor = monsterObj.GetComponent<Monster>();
            }

            mapTips.gameObject.SetActive(true);

            mapTips.monsterScript = monstor;
            mapTips.player = player;


            levelTimerObj.SetActive(false);
            MonsterTipObj.SetActive(true);
            Endless_Score.gameObject.SetActive(true);
        }
        // Replays hide the control buttons, since input is not taken.
        if (GameLogicManager.instance.currentGameModel == GameModel.playRecord_endless || GameLogicManager.instance.currentGameModel == GameModel.playRecord_mission)
        {
            buttons.SetActive(false);
        }
        else
        {
            buttons.SetActive(true);
        }
        // The end-point arrow is set up only in live missions, not in replays.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            endPointTipsInit();
        }

        InitOperation();

        GlobalEvent.DispatchEvent(GoReplayKit.ReplayKitEvent.Init);
    }
    protected override void OnShowWindow()
    {
        // Each handler is removed in OnHideWindow with the same delegate it was added with here.
        GlobalEvent.AddEvent(EventEnum.ShowMonstorTips, ShowMonstorTips);
        GlobalEvent.AddEvent(EventEnum.MonstorMadRunStart, MonstorMadRunStart);
        GlobalEvent.AddEvent(EventEnum.MonstorMadRunEnd, MonstorMadRunEnd);
        GlobalEvent.AddEvent(EventEnum.ItemCollectInfo, ItemCollectInfo);

        GlobalEvent.AddEvent(EventEnum.GuideTouchUICommand, ReceviceEvent);

        // Asks the collector to send its counts again, so the gem text can appear right away
        // through ItemCollectInfo.
        if (ItemCollector.Instance)
        {
            ItemCollector.Instance.CheckAndSendNum();
        }
    }
    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.ShowMonstorTips, ShowMonstorTips);
        GlobalEvent.RemoveEvent(EventEnum.MonstorMadRunStart, MonstorMadRunStart);
        GlobalEvent.RemoveEvent(EventEnum.MonstorMadRunEnd, MonstorMadRunEnd);
        GlobalEvent.RemoveEvent(EventEnum.ItemCollectInfo, ItemCollectInfo);

        GlobalEvent.RemoveEvent(EventEnum.GuideTouchUICommand, ReceviceEvent);
    }

    protected override void OnUpdate()
    {
        if (player && monstor)
        {
            //map
            mapTips.setPlayerPos(player.position.x);
            // The monster marker is placed at its x position plus machineSize.
            mapTips.setMonsterPos(monstor.transform.position.x + monstor.machineSize);

            // Red wins when warnings are armed and tempDis is under 1000. Otherwise yellow shows
            // during a mad run, and neither shows outside one.
            if (isShowMonsterTipBG && mapTips.tempDis < 1000)
            {
                monsterTipBG_Red.gameObject.SetActive(true);
                monsterTipBG_Yellow.gameObject.SetActive(false);
            }
            else if (!isMonstorMadRun)
            {
                monsterTipBG_Red.gameObject.SetActive(false);
                monsterTipBG_Yellow.gameObject.SetActive(false);
            }
            else
            {
                monsterTipBG_Red.gameObject.SetActive(false);
                monsterTipBG_Yellow.gameObject.SetActive(true);
            }

            // Arming happens after the colour choice, so the first frame after the monster starts
            // still uses the old flag.
            if (monstor.monsterCurrentState != MonsterState.countDown && monstor.monsterCurrentState != MonsterState.ready)
            {
                isShowMonsterTipBG = true;
            }
        }

        //Timers
        UpdateLevelTimer();
        endPointTipLogic();

        //UI
        MadRunTipsLogic();
        SliderFXAddTimer();
    }

    private void UpdateLevelTimer()
    {
        if (GameLogicManager.instance.levelTimer)
        {
            // Remaining time is scaled by 100 and truncated before formatting; for example, 12.345
            // becomes 1234.
            int leftCountTimeInt = (int)(GameLogicManager.instance.levelTimer.LeftCountTime * 100);

            timeText.text = GALMETOR.Utils.GetTimeFormat(leftCountTimeInt);

            if (GameRuntimeData.levelMapModelInfo != null)
            {
                // The fill is the remaining fraction of the limit; 30 left of 60 gives 0.5.
                timeImage.fillAmount = GameLogicManager.instance.levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit;

                UpdateLeftLeafs();
            }
        }
    }

    int c_allLeafsNum = 3;
    int n_leftLeafs = 3;

    /// <summary>
    /// GetStarNumber turns the remaining fraction into a star count, and the first n leaves are
    /// shown. For 2 stars, leaves 0 and 1 are on and leaf 2 is off. SetActive is called only on
    /// change, and gos_Leafs needs at least c_allLeafsNum entries.
    /// </summary>
    private void UpdateLeftLeafs()
    {
        n_leftLeafs = GameLogicManager.instance.GetStarNumber(GameLogicManager.instance.levelTimer.LeftCountTime / GameRuntimeData.levelMapModelInfo.levelTimeLimit);

        for (int i = 0; i < c_allLeafsNum; i++)
        {
            if (i < n_leftLeafs)
            {
                if (!gos_Leafs[i].activeSelf)
                {
                    gos_Leafs[i].SetActive(true);
                }
            }
            else
            {
                if (gos_Leafs[i].activeSelf)
                {
                    gos_Leafs[i].SetActive(false);
                }
            }
        }
    }

    private void ItemCollectInfo(params object[] args)
    {
        GemstonePiece_Text.gameObject.SetActive(true);
        // args[0] and args[1] are joined with a slash; 3 and 10 display "3/10".
        GemstonePiece_Text.text = args[0] + "/" + args[1];
    }

    /// <summary>
    /// When isEndPlayBack is true, the pause panel opens without logging or pausing the game.
    /// </summary>
    public void Button_pause(bool isEndPlayBack)
    {
        AudioManager.Instance.PlaySFX("button");
        normal.SetActive(false);
        pause.gameObject.SetActive(true);
        pause.RecordPlayStaetShow(isEndPlayBack);
        if (!isEndPlayBack)
        {
            if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
            {
                // The analytics event name depends on the mode; missions also append the map ID.
                SDKManager.Instance.LogEvent("关卡暂停", GameLogicManager.instance.currentGameModel.ToString() + GameRuntimeData.levelMapModelInfo.mapID.ToString());
                SDKManager.ButtonClickEvt("关卡暂停", "Button_pause");
            }
            else
            {
                SDKManager.Instance.LogEvent("游戏暂停", "" + GameLogicManager.instance.currentGameModel);
                SDKManager.ButtonClickEvt("游戏暂停", "Button_pause");
            }

            GameLogicManager.instance.GamePause();
        }
    }

    public override void Button_Exit()
    {
        // After lowering the camera size, this toggles: it opens the pause panel if hidden,
        // otherwise it resumes through pause.Button_play.
        cameraServer.instance.ToLowGameCameraSize();
        if (!pause.gameObject.activeSelf)
        {
            Button_pause(false);
        }
        else
        {
            pause.Button_play();
        }
    }

    protected override void OnShowWindowEnd()
    {
        // Warnings are disarmed each time showing finishes; OnUpdate rearms them once the monster
        // is moving.
        isShowMonsterTipBG = false;
    }

    private void ShowMonstorTips(params object[] pars)
    {
        // pars[0] must be a bool, and it sets both the map marker and the mad-run flag.
        if (!((bool)pars[0]))
        {
            mapTips.showMadRun(false);
            isMonstorMadRun = false;
        }
        else
        {
            mapTips.showMadRun(true);
            isMonstorMadRun = true;
        }
    }

    private void MonstorMadRunStart(params object[] pars)
    {
        isMonstorMadRun = true;
    }

    private void MonstorMadRunEnd(params object[] pars)
    {
        isMonstorMadRun = false;
        // The end event also hides the map's mad-run marker, while the start event only sets the
        // flag.
        mapTips.showMadRun(false);
    }

    private void MadRunTipsLogic()
    {
        if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel || GameLogicManager.instance.currentGameModel == GameModel.PVPModel)
        {
            if (!GameRuntimeData.IsMadRun)
            {
                // Outside a mad run the gauge shows energy over 8000, so 4000 gives 0.5. During
                // one it shows remaining time over 20, so 10 gives 0.5. Slider clamps the value to
                // its own range.
                MadRunTips.value = GameRuntimeData.MadRunEnergy / 8000f;
            }
            else
            {
                MadRunTips.value = (GameRuntimeData.MadRunLastTime) / 20f;
            }

            // Normal and mad-run slider visuals are swapped together, so only one set is active.
            for (int i = 0; i < normalSlider.Count; i++)
            {
                normalSlider[i].SetActive(!GameRuntimeData.IsMadRun);
            }

            for (int i = 0; i < madRunSlider.Count; i++)
            {
                madRunSlider[i].SetActive(GameRuntimeData.IsMadRun);
            }
        }
    }

    public void UpdateSliderFXWhenOthers()
    {
        // The normal effect is turned off only after the 0.5-second window from the last add has
        // run out. The mad effect always follows IsMadRun.
        if (b_noAddLangTime)
        {
            normalSliderFX.SetActive(false);
        }
        madSliderFX.SetActive(GameRuntimeData.IsMadRun);
    }

    private void SliderFXAddTimer()
    {
        if (n_sliderFXAddTimer > 0)
        {
            n_sliderFXAddTimer -= Time.deltaTime;
        }
        else
        {
            b_noAddLangTime = true;
        }
    }

    public void UpdateSliderFXWhenAdd()
    {
        // Shows the effect matching the current mode and restarts the 0.5-second window.
        normalSliderFX.SetActive(!GameRuntimeData.IsMadRun);
        madSliderFX.SetActive(GameRuntimeData.IsMadRun);
        b_noAddLangTime = false;
        n_sliderFXAddTimer = c_sliderFXAddTimer;
    }

    private GameObject aim;
    public RectTransform tips;
    private GameObject tipsGameObject;
    private float width;

    private void endPointTipsInit()
    {
        if (EndPointServer.instance != null)
        {
            aim = EndPointServer.instance.gameObject;
        }

        if (tipsGameObject == null)
        {
            // The arrow effect instance is created once and kept hidden until the arrow is first
            // needed.
            tipsGameObject = GetInstanceObject.GetInstance(tips.gameObject, "fx_sjs20");
            tipsGameObject.SetActive(false);
        }

        // Half the visible width in world units is the aspect ratio times the orthographic
        // half-height; a 16:9 screen with size 5 gives about 8.89.
        width = Screen.width / (float)Screen.height * Camera.main.orthographicSize;
    }

    private void endPointTipLogic()
    {
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            // The player and end point are looked up again each frame until both are found.
            if (player == null)
            {
                if (GuideService.isGuide)
                {
                    player = GuideService.getInstance().guide.transform;
                }
                else
                {
                    player = (MultiplayerObjectManager.GetPlayerObject(UserData.characterID, true)).transform.Find("player");
                }
            }

            if (aim == null && EndPointServer.instance != null)
            {
                aim = EndPointServer.instance.gameObject;
            }

            if (player == null || aim == null)
            {
                return;
            }

            // Offset from the player to the end point. Inside the view box of ±width by
            // ±orthographicSize, the arrow hides. Outside, it is clamped to the box edge and used
            // directly as the anchored position; for example, (20, 2) with width 8.89 becomes
            // (8.89, 2).
            Vector3 pos = aim.transform.position - player.position;

            if ((pos.x > -width && pos.x < width) && (pos.y < Camera.main.orthographicSize && pos.y > -Camera.main.orthographicSize))
            {
                tips.gameObject.SetActive(false);
            }
            else
            {
                tips.gameObject.SetActive(true);
                tipsGameObject.SetActive(true);
                if (pos.x < -width)
                {
                    pos.x = -width;
                }
                if (pos.x > width)
                {
                    pos.x = width;
                }
                if (pos.y > Camera.main.orthographicSize)
                {
                    pos.y = Camera.main.orthographicSize;
                }
                if (pos.y < -Camera.main.orthographicSize)
                {
                    pos.y = -Camera.main.orthographicSize;
                }
                tips.anchoredPosition = pos;
            }
        }
        else
        {
            tips.gameObject.SetActive(false);
        }
    }

    private void InitOperation()
    {
        // In one-button mode, buttons 0 and 1 are hidden and button 2 is anchored bottom-left at
        // (200, 210). Otherwise all show, and button 2 is anchored bottom-right at (-200, 210).
        if (UserData.operationModle == OperationModle.OneButton)
        {
            m_buttonAnims[0].gameObject.SetActive(false);
            m_buttonAnims[1].gameObject.SetActive(false);

            m_buttonAnims[2].GetComponent<RectTransform>().anchorMin = new Vector2(0, 0);
            m_buttonAnims[2].GetComponent<RectTransform>().anchorMax = new Vector2(0, 0);
            m_buttonAnims[2].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(200, 210, 0);
        }
        else {
            m_buttonAnims[0].gameObject.SetActive(true);
            m_buttonAnims[1].gameObject.SetActive(true);

            m_buttonAnims[2].GetComponent<RectTransform>().anchorMin = new Vector2(1, 0);
            m_buttonAnims[2].GetComponent<RectTransform>().anchorMax = new Vector2(1, 0);
            m_buttonAnims[2].GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-200, 210, 0);
        }
    }

    bool isPress = false;
    Vector3 mousePos;

    /// <summary>
    /// Animator indices used here: 0 for the first left button, 1 for the second, 2 for right_left
    /// and 3 for right.
    /// </summary>
    public void leftButtonDown()
    {
        InputServer.instance.leftButtonDown();
        SetButtonStatus(0, ButtonStatus.Press, true);
    }
    public void leftButtonUp()
    {
        InputServer.instance.leftButtonUp();
        SetButtonStatus(0, ButtonStatus.Press, false);
    }
    public void leftButtonDown2()
    {
        InputServer.instance.leftButtonDown2();
        SetButtonStatus(1, ButtonStatus.Press, true);
    }
    public void leftButtonUp2()
    {
        InputServer.instance.leftButtonUp2();
        SetButtonStatus(1, ButtonStatus.Press, false);
    }
    public void rightButtonEventDown()
    {
        // The press position is stored for controlLogic, and buttons 0 and 1 are marked clickable.
        // In one-button mode this press also sends leftButtonDown, so one touch drives both
        // actions.
        isPress = true;
        mousePos = Input.mousePosition;
        InputServer.instance.rightButtonEventDown();

        SetButtonStatus(3, ButtonStatus.Press, true);
        SetButtonStatus(0, ButtonStatus.CanClick, true);
        SetButtonStatus(1, ButtonStatus.CanClick, true);

        if (UserData.operationModle == OperationModle.OneButton)
        {
            InputServer.instance.leftButtonDown();
        }
    }
    public void rightButtonEventDown_left()
    {
        isPress = true;
        mousePos = Input.mousePosition;
        InputServer.instance.rightButtonEventDown_left();

        SetButtonStatus(2, ButtonStatus.Press, true);
        SetButtonStatus(0, ButtonStatus.CanClick, true);
        SetButtonStatus(1, ButtonStatus.CanClick, true);

        if (UserData.operationModle == OperationModle.OneButton)
        {
            InputServer.instance.leftButtonDown();
        }
    }
    public void rightButtonEventUp()
    {
        isPress = false;
        InputServer.instance.rightButtonEventUp();

        SetButtonStatus(3, ButtonStatus.Press, false);
        SetButtonStatus(0, ButtonStatus.CanClick, false);
        SetButtonStatus(1, ButtonStatus.CanClick, false);

        if (UserData.operationModle == OperationModle.OneButton)
        {
            InputServer.instance.leftButtonUp();
        }
    }
    public void rightButtonEventUp_left()
    {
        isPress = false;
        // Sends the same InputServer call as rightButtonEventUp; only the animator index differs.
        InputServer.instance.rightButtonEventUp();

        SetButtonStatus(2, ButtonStatus.Press, false);
        SetButtonStatus(0, ButtonStatus.CanClick, false);
        SetButtonStatus(1, ButtonStatus.CanClick, false);

        if (UserData.operationModle == OperationModle.OneButton)
        {
            InputServer.instance.leftButtonUp();
        }
    }
    private void controlLogic()
    {
        if (isPress)
        {
            // A vertical move of more than 40 pixels from the press point triggers leftButtonDown
            // upward or leftButtonDown2 downward; smaller moves send leftButtonUp2. For example, a
            // press at y 300 dragged to 350 counts as up.
            if (Input.mousePosition.y > mousePos.y + 40)
            {
                leftButtonDown();
            }
            else if (Input.mousePosition.y < mousePos.y - 40)
            {
                leftButtonDown2();
            }
            else
            {
                leftButtonUp2();
            }
        }
    }

    private void SetButtonStatus(int buttonID, ButtonStatus op, bool status)
    {
        // Press maps to "IsPress" and Flicker to "IsFlicker"; any other status sets "IsCanClick".
        string _status = string.Empty;
        if (op == ButtonStatus.Press)
        {
            _status = "IsPress";
        }
        else if (op == ButtonStatus.Flicker)
        {
            _status = "IsFlicker";
        }
        else
        {
            _status = "IsCanClick";
        }

        m_buttonAnims[buttonID].SetBool(_status, status);
    }

    public Text m_guidText;
    public void ReceviceEvent(params object[] pars)
    {
        // Expects a string, an int button ID, an int status and a bool, in that order; a wrong
        // type throws InvalidCastException at its cast.
        string _content = (string)pars[0];
        int _buttonID = (int)pars[1];
        ButtonStatus _btnStatus = (ButtonStatus)(int)pars[2];
        bool _status = (bool)(pars[3]);
        ReceviceGuideCommand(_content, _buttonID, _btnStatus, _status);
    }

    //接到放操作UI响应的指令
    public void ReceviceGuideCommand(string content, int buttonID, ButtonStatus op, bool status)
    {
        m_guidText.text = content;
        // The guide text always updates, and NullOperation leaves every animator unchanged.
        if (op != ButtonStatus.NullOperation)
        {
            SetButtonStatus(buttonID, op, status);
        }
    }
}
