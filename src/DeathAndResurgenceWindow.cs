/*
 * Backs the death screen, offering a diamond revival, an ad revival, a replay or an exit. OnAwake
 * looks up four config values. Initialize uses them to price the diamond revival and to decide
 * whether revival is still allowed in the current game mode. The button handlers each ignore input
 * while a game is starting or the camera is fading. Revivals call GameLogicManager.Resurgence,
 * return to the touch control window, resume the level timer after 2.5 seconds and report the
 * revival to the server. The server reply triggers a player info refresh. Stamina and player info
 * text stay live through global events registered only while the window is shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DeathAndResurgenceWindow : UIWindowBase {

    public Text resurgenceCostDiamondText;
    public Text showDiamondNumberText;
    public GameObject bt_resurgenceObj;
    public GameObject bt_resurgenceADObj;
    public GameObject bt_replayObj;
	public Text StaminaValue;
	public Text staminaTimer;

	public Text ShowContent_Text;


	private GameValueConfig endlessResurgenceTimesConf;
	private GameValueConfig endlessResurgenceDiamondRiseConf;
	private GameValueConfig levelResurgenceTimesConf; 
	private GameValueConfig firstResurreceDiamondConf; 

	/// <summary>
	/// Diamond cost of the next revival, set by Initialize and charged by Button_resurgence.
	/// </summary>
	private int reDiamondNum = 0; 
	protected override void OnAwake ()
	{
		// Each config is found by matching its "key" field against a fixed name.
		List<GameValueConfig> GameValueConfigList = ConfigDataManager.GetConfig<GameValueConfig> ();
		endlessResurgenceTimesConf = GALMETOR.Utils.GetItemFromFieldValue (GameValueConfigList, "key", "endlessResurgenceTimes");
		endlessResurgenceDiamondRiseConf = GALMETOR.Utils.GetItemFromFieldValue (GameValueConfigList, "key", "endlessResurgenceDiamondRise");
		levelResurgenceTimesConf = GALMETOR.Utils.GetItemFromFieldValue (GameValueConfigList, "key", "levelResurgenceTimes");
		firstResurreceDiamondConf = GALMETOR.Utils.GetItemFromFieldValue (GameValueConfigList, "key", "firstResurreceDiamond");
	}

    public override void Initialize ()
    {
		ShowContent_Text.text = string.Empty;
		ShowContent_Text.gameObject.SetActive (false);
		Debug.Log ("死亡界面Initialize");
		int permitResurgenceNum = 0;
		// Mission mode keeps the base price. In endless mode, after at least one revival, the
		// price becomes base × rise/100 × revivals so far, truncated. For example, base 10, rise
		// 150 and 2 revivals give 10 × 1.5 × 2 = 30.
		reDiamondNum = firstResurreceDiamondConf.value;
		if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
		{	
			Debug.Log ("死亡界面 GameModel.missionModel");
			ADRewardService.PlayInterstitialADInLevel();
			permitResurgenceNum = levelResurgenceTimesConf.value;
		}
		else if (GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
		{
            permitResurgenceNum = endlessResurgenceTimesConf.value;
			if(GameRuntimeData.resurgenceTimesInGame > 0)
			{
				reDiamondNum = (int)(reDiamondNum * (endlessResurgenceDiamondRiseConf.value/100f) * GameRuntimeData.resurgenceTimesInGame);
			}
		}

		// The replay button always shows. The revival button hides once the revival count reaches
		// the mode's limit or the level timed out. In a mode that is neither mission nor endless,
		// the limit stays 0, so revival is hidden.
		if(GameRuntimeData.resurgenceTimesInGame >= permitResurgenceNum || GameRuntimeData.isTimeOut)
		{
			bt_resurgenceObj.SetActive(false);
			bt_replayObj.SetActive(true);
		}
		else
		{
			bt_resurgenceObj.SetActive(true);
			bt_replayObj.SetActive(true);
		}

        resurgenceCostDiamondText.text = "X" + reDiamondNum;
		UpdatePlayerInfo();
        
    }
	/// <summary>
	/// Shows the optional message text, which Initialize hides and clears on every open.
	/// </summary>
	public void SetShowContent_Text(string content){
		ShowContent_Text.gameObject.SetActive (true);
		ShowContent_Text.text = content;
		Debug.Log ("SetShowContent_Text");
	}

	protected override void OnShowWindow ()
	{
		// These handlers are added on show and removed on hide, so they fire only while the window
		// is visible.
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina,UpdatePlayerStamina);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer,UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
    }

	protected override void OnHideWindow ()
	{
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina,UpdatePlayerStamina);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer,UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
    }

    /// <summary>
    /// Refreshes the diamond count and reuses the stamina handler with the current stamina value.
    /// </summary>
    void UpdatePlayerInfo(params object[] objs)
    {
        showDiamondNumberText.text = UserData.DiamondNumber.ToString();
        UpdatePlayerStamina(UserData.Stamina);
    }

    public void Button_resurgenceAD()
    {
		if(GameLogicManager.instance.isStart || CameraFade.Instance.isFading)
			return;
		AudioManager.Instance.PlaySFX ("button");
		Debug.Log ("Button_resurgenceAD");
		if (!GameLogicManager.NetWorkStateCheck (true)) {
			Debug.Log ("NetWorkStateCheck");
			return;
		}
		// The revival runs only inside the ad's completion callback. When no ad is loaded, the
		// call returns false and a loading hint is shown instead.
		bool hasLoadAD = ADRewardService.PlayADVideoInResurgence (()=>{
			GameLogicManager.instance.Resurgence ();
			UIManager.Instance.HideAllWindow ();
			UIManager.Instance.OpenWindow<TouchControllUIWindow> ();
			SDKManager.Instance.LogEvent("无尽模式广告复活",string.Empty);
			SetTimeout.add(2.5f,()=>{
				GameLogicManager.instance.PauseLevelTimer (false);
			});

			ResurgenceNet resurgenceNet = GALMETOR.NetworkManager.Instance.GetMessageController<ResurgenceNet>();
			// The ad revival is reported with a cost of 0 diamonds.
			resurgenceNet.SendResurgenceMessage (0,()=>{
				LoginMessageNet LoginNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();	
				LoginNet.GetPlayerInfo();
				Debug.Log("Button_resurgenceAD Callback");
			});

		});
		if(!hasLoadAD)
		{
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "adLoading");
		}

    }
    public void Button_resurgence()
    {
		if(GameLogicManager.instance.isStart || CameraFade.Instance.isFading)
			return;
		AudioManager.Instance.PlaySFX ("button");
		Debug.Log ("Button_resurgence");
		if (!GameLogicManager.NetWorkStateCheck (true)) {
			Debug.Log ("NetWorkStateCheck");
			return;
		}
		// The diamond check uses the locally cached balance against the price computed in
		// Initialize.
		if (UserData.DiamondNumber < reDiamondNum) {
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "noDiamond");
			Debug.Log ("noDiamond");
			return;
		}
		Debug.Log ("else resurgence ");
		// Counted before Resurgence so the next death prices and limits revival with this one
		// included.
		GameRuntimeData.resurgenceTimesInGame++;
		
		if(GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
		{
			PlayerbackService.getInstance().addOperationRecord(OperaType.resurgence);
			
			SDKManager.ItemChangeEvt("item_outgoing","精灵石",reDiamondNum,"无尽模式复活");
		}
		else if(GameLogicManager.instance.currentGameModel == GameModel.missionModel)
		{
			SDKManager.ItemChangeEvt("item_outgoing","精灵石",reDiamondNum,"关卡模式复活");
		}

		GameLogicManager.instance.Resurgence ();
		UIManager.Instance.HideAllWindow ();
		UIManager.Instance.OpenWindow<TouchControllUIWindow> ();
		SDKManager.Instance.LogEvent("无尽模式钻石复活",string.Empty);
		SetTimeout.add(2.5f,()=>{
			GameLogicManager.instance.PauseLevelTimer (false);
		});
		ResurgenceNet resurgenceNet = GALMETOR.NetworkManager.Instance.GetMessageController<ResurgenceNet>();
		// The server is sent the full price. Player info is fetched again on reply to pick up the
		// new diamond balance.
		resurgenceNet.SendResurgenceMessage (reDiamondNum,()=>{
			LoginMessageNet LoginNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();	
			LoginNet.GetPlayerInfo();
			Debug.Log("Button_resurgence Callback");
		});
		// In test mode the balance is also reduced locally and the UI refreshed right away.
		if(UserData.TestModel){
			UserData.DiamondNumber-=reDiamondNum;
			GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
		}
    }

    public void Button_replay()
    {
		if(GameLogicManager.instance.isStart || CameraFade.Instance.isFading)
			return;
		AudioManager.Instance.PlaySFX ("button");

		// A replay needs stamina like a fresh start; without it, a hint dialog is shown.
		if(!StaminaChangeController.Instance.HaveStaminaToStartGame()){
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "nosTamina");
			return;
		}

		if(GameLogicManager.instance.currentGameModel == GameModel.missionModel)
		{

			// Mission replays first report the level as ended and not passed. The elapsed time is
			// computed as the level time limit minus the timer's remaining time.
			SDKManager.LevelStateEvt ("level_played",GameRuntimeData.levelMapModelInfo.mapID.ToString(),3,0);
			
			BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID,false,(int)(GameRuntimeData.levelMapModelInfo.levelTimeLimit - GameLogicManager.instance.levelTimer.LeftCountTime) );
		}

		// The map and game restart behind a fade. The level timer restarts only in mission mode,
		// and the touch controls open only when no guide is starting.
		CameraFade.Instance.FadeInToOut(0.3f, 0.1f, 0.3f, () =>{
			
			UIManager.Instance.HideAllWindow();

			MapManager.instance.Init ();

			GameLogicManager.instance.GameStart ();
			if(GameLogicManager.instance.currentGameModel == GameModel.missionModel)
			{
				GameLogicManager.instance.StartLevelTimer();

			}
			if(!GuideService.getInstance().JudgeIsStartGuide())
			{
				UIManager.Instance.OpenWindow<TouchControllUIWindow>();
			}
		});
    }

    public override void Button_Exit()
    {
	if(GameLogicManager.instance.isStart || CameraFade.Instance.isFading)
		return;
	AudioManager.Instance.PlaySFX ("button");
        // Endless mode goes to the settlement window. Any other mode resumes play, switches the
        // mode to endless, returns to the main menu and opens the chooser that matches the level
        // map type.
        CameraFade.Instance.FadeInToOut(0.3f, 0.1f, 0.3f, () =>
		{
            UIManager.Instance.HideAllWindow();
           
			if(GameLogicManager.instance.currentGameModel == GameModel.endlessModel)
			{
				PlayerbackService.getInstance().addOperationRecord(OperaType.gameOver);

                UIManager.Instance.OpenWindow<SettleAccountsWindow>();
				
			}
			else
			{ 
				GameLogicManager.instance.GamePlay();
				GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
				GameLogicManager.instance.backMainMenu ();
                if (GameRuntimeData.levelMapType == LevelMapType.TraditionalForest)
                {
                    UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
                }
                else if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType)
                {
                    UIManager.Instance.OpenWindow<HallowmasWindow>();
                }
            }
                
			
        });

        // This report is made right after starting the fade, not inside its callback. The
        // callback's other branch switches the mode to endless.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
           
            SDKManager.LevelStateEvt("level_played", GameRuntimeData.levelMapModelInfo.mapID.ToString(), 1, 0);
            
            BAManager.EndLevel(GameRuntimeData.levelMapModelInfo.mapID, false, (int)(GameRuntimeData.levelMapModelInfo.levelTimeLimit - GameLogicManager.instance.levelTimer.LeftCountTime));
        }
    }

    public void Button_DiamondShop()
    {
        DiamondStoreWindow.OpenDiamondStore();
    }
    
    public void Button_Stamina()
    {
		if(GameLogicManager.NetWorkStateCheck(true))
        	UIManager.Instance.OpenWindow<StaminaStoreWindow>();
    }
    /// <summary>
    /// pars[0] is the stamina value to show. When stamina is at or above the maximum, the recovery
    /// timer text is set to empty.
    /// </summary>
    void UpdatePlayerStamina(params object[] pars)
    {
        StaminaValue.text = pars[0].ToString();
        if (StaminaChangeController.Instance.CheckGreaterMaxStaminaNumber())
        {
            UpdatePlayerStaminaRecoverTimer(string.Empty);
        }
    }


    void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        staminaTimer.text = pars[0].ToString();
    }
	
}
