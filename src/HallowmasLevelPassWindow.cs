/*
 * Shows the result screen after a level is cleared and decides what comes next. OnAwake caches the
 * finish effect and three GameValueConfig entries. Initialize reads the result from
 * GameRuntimeData, saves it into the player's level data to learn whether it is a new record, and
 * hides the parts that are revealed later. OnShowWindowEnd logs analytics, uploads and saves the
 * result, then runs SetStarNumber to reveal the stars, info and buttons in timed steps. The button
 * handlers either start the next level or return to a menu window chosen by map type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;
using GoReplayKit;

public class HallowmasLevelPassWindow : UIWindowBase
{
	public List<GameObject> startsUIList = new List<GameObject>();
	public Text timer_Text;
	public GameObject timer_Image;
	public DoTweenAnimtions record_breaking_Image_Anim;
	public GameObject info;
	public GameObject buttons;
	public GameObject button_NextLevel;
	public Text Text_share_Diamond;
	/// <summary>
	/// Result of the level just played, copied from GameRuntimeData in Initialize and read by every
	/// later step and button handler.
	/// </summary>
	private LevelData levalData;
	/// <summary>
	/// True when ReplacePlayerLevelData accepted this result; SetStarNumber uses it to choose
	/// between the record badge and the plain timer icon.
	/// </summary>
	private bool isRecord_breaking;
	private GameValueConfig unlockEndlessModelNeedPassLevelConf;
	private GameValueConfig showEvaluateDialogWindowLevelConf;
	private GameValueConfig dayFirstShareDiamondNumConf;
	private GameObject uifx_jsjm01;

	protected override void OnAwake ()
	{
		// Each star object gets its two effect children looked up once here; the returned objects
		// are not stored.
		for (int i = 0; i < startsUIList.Count; i++) {
			GetInstanceObject.GetInstance (startsUIList [i], "uifx_jsxx02");
			GetInstanceObject.GetInstance (startsUIList [i], "uifx_jsxx01");
		}

		uifx_jsjm01 = GetInstanceObject.GetInstance (windowRoot, "uifx_jsjm01");

		// All three entries are found by matching their "key" field against the names below.
		List<GameValueConfig> list = ConfigDataManager.GetConfig<GameValueConfig> ();
		unlockEndlessModelNeedPassLevelConf = Utils.GetItemFromFieldValue<GameValueConfig> (list, "key", "unlockEndlessModelNeedPassLevel");
		showEvaluateDialogWindowLevelConf = Utils.GetItemFromFieldValue<GameValueConfig> (list, "key", "showEvaluateDialogWindowLevel");
		dayFirstShareDiamondNumConf = Utils.GetItemFromFieldValue<GameValueConfig> (list, "key", "dayFirstShareDiamondNum");
	}

	public override void Initialize ()
	{

		SDKManager.Instance.LogEvent ("通关关卡模式", GameRuntimeData.levelMapModelInfo.mapID.ToString ());

		// Hidden here so that SetStarNumber can switch it on after its first delay.
		uifx_jsjm01.SetActive (false);

		levalData = GameRuntimeData.levalResultData;
		timer_Text.text = Utils.GetTimeFormat (levalData.useTime);

		// The record flag is whatever ReplacePlayerLevelData reports when handed this result for
		// the current map type.
		if (UserData.playerLevelData.ReplacePlayerLevelData (GameRuntimeData.levelMapType, levalData)) {
			isRecord_breaking = true;		
		} else {
			isRecord_breaking = false;
		}

		record_breaking_Image_Anim.gameObject.SetActive (false);
		timer_Image.SetActive (false);

		info.SetActive (false);
		buttons.SetActive (false);
		// The diamond reward label is shown only while the player has not shared yet, with the
		// configured amount; a value of 20, for example, shows "+20".
		if (!UserData.IsShared) {
			Text_share_Diamond.gameObject.SetActive (true);
			Text_share_Diamond.text = "+" + dayFirstShareDiamondNumConf.value;
		} else {
			Text_share_Diamond.gameObject.SetActive (false);
		}
		// Stored for HallowmasWindow, which reads its levelID to light the matching candle the
		// next time it is shown.
		GameRuntimeData.levalShowUnlockFXData = UserData.playerLevelData.UnlockNextLevelUseStarNumber (GameRuntimeData.levelMapType);
	}


	protected override void OnShowWindowEnd ()
	{
		GlobalEvent.DispatchEvent (ReplayKitEvent.StopAndPlay, ReplayKitEvent.StopAndPlay);

		SDKManager.Instance.LogEvent ("通过时获得的水晶数量", GameRuntimeData.levelMapModelInfo.mapID.ToString () + "|" + levalData.getStarNum.ToString () + "|");

		// useTime is divided by 100 to get seconds for the buckets. For example, 3550 gives 35.5
		// and logs the 20-40s bucket, while a time at or above the limit logs no bucket.
		float p_PassTime = levalData.useTime / 100f;
		float p_PassTimeLimit = 50f;
		string p_PassLimitName = "40s-50s";
		// Maps 1 to 3 use a wider top bucket, with a 60 second limit instead of 50.
		if (GameRuntimeData.levelMapModelInfo.mapID == 1 || GameRuntimeData.levelMapModelInfo.mapID == 2 || GameRuntimeData.levelMapModelInfo.mapID == 3) {
			p_PassTimeLimit = 60f;
			p_PassLimitName = "40s-1min";
		}
		if (p_PassTime < 20) {
			SDKManager.Instance.LogEvent ("通过时间分布<20s", GameRuntimeData.levelMapModelInfo.mapID.ToString ());
		}else if (p_PassTime < 40) {
			SDKManager.Instance.LogEvent ("通过时间分布20-40s", GameRuntimeData.levelMapModelInfo.mapID.ToString ());
		} else if (p_PassTime < p_PassTimeLimit) {
			SDKManager.Instance.LogEvent ("通过时间分布" + p_PassLimitName, GameRuntimeData.levelMapModelInfo.mapID.ToString ());
		}

		GameLevelSettlementNet net = NetworkManager.Instance.GetMessageController<GameLevelSettlementNet> ();


		// The upload callback only logs, so the local save and the star reveal go ahead without
		// waiting for it.
		net.SendLevelData (GameRuntimeData.levelMapType, levalData, (int awardDiamond) => {
			Debug.Log ("关卡类型:" + GameRuntimeData.levelMapType + " 结算上传成功");
		});

		UserData.playerLevelData.SavePlayerLevelDataToLocal ();
		StartCoroutine (SetStarNumber (levalData.getStarNum));
	}

	/// <summary>
	/// Reveals the result in timed steps: all stars are hidden, then 0.3s later the finish effect
	/// appears, then after 0.25s one star shows every 0.35s. num must not exceed
	/// startsUIList.Count. With 3 stars, info appears about 2.0s after the start and the buttons
	/// 0.4s after that, or 0.6s when there is a record.
	/// </summary>
	IEnumerator SetStarNumber (int num)
	{
		for (int i = 0; i < startsUIList.Count; i++) {
			startsUIList [i].SetActive (false);
		}
		yield return new WaitForSeconds (0.3f);
		uifx_jsjm01.SetActive (true);
		yield return new WaitForSeconds (0.25f);

		// Star i plays sound "combo-0" + (i + 1), so stars one to three play combo-01 to combo-03.
		for (int i = 0; i < num; i++) {
			AudioManager.Instance.PlaySFX ("combo-0" + (i + 1));

			startsUIList [i].SetActive (true);
			yield return new WaitForSeconds (0.35f);
		}

		yield return new WaitForSeconds (0.4f);
		info.SetActive (true);
		if (isRecord_breaking) {
			yield return new WaitForSeconds (0.2f);
			record_breaking_Image_Anim.gameObject.SetActive (true);
			record_breaking_Image_Anim.PlayAnim ("anim", record_breaking_Image_Anim.transform);

		} else {
			timer_Image.SetActive (true);
		}
		yield return new WaitForSeconds (0.4f);

		buttons.SetActive (true);
		// An item unlocked in this level opens its tip window on top once the buttons are visible.
		if (GameRuntimeData.unlockItem != null) {
			UIManager.Instance.OpenWindow<UnlockItemTipWindow> ((win) => {
				((UnlockItemTipWindow)win).Initialize (GameRuntimeData.unlockItem);
			});
		}
		// The next level button appears only when the next map ID has data and the highest
		// unlocked level ID is above the one just played.
		LevelMapModelInfo nextleveldata = LevelMapController.Instance.GetMapLevelData (GameRuntimeData.levelMapType, GameRuntimeData.levelMapModelInfo.mapID + 1);
		if (nextleveldata != null && UserData.playerLevelData.GetUnlockTopLevelData (GameRuntimeData.levelMapType).levelID > levalData.levelID) {
			button_NextLevel.SetActive (true);
		} else {
			button_NextLevel.SetActive (false);
		}
	}

	//点击分享
	public void Button_share ()
	{
		AudioManager.Instance.PlaySFX ("button");
		ShareSDKController.Instance.ShareGame ();
	}

	//点击下一关
	public void Button_NextLevel ()
	{
		// Requests the top-owner data for the next level ID before the fade starts.
		PlayerLevelDataNet net = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet> ();
		net.GetPlayerLevelTopOwnerData (levalData.levelID + 1);

		CameraFade.Instance.FadeInToOut (0.3f, 0.3f, 0.3f, () => {
			// The level data swap and game start happen inside the hide callback, so they run only
			// after the fade and the hiding are done.
			UIManager.Instance.HideWindow (this, () => {
				//开始游戏时比较同步，这里替换直接使用新的关卡数据
				GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData (GameRuntimeData.levelMapType, levalData.levelID + 1);
				GameLogicManager.instance.currentGameModel = GameModel.missionModel;
            
				// When a guide is about to start, neither the touch controls window nor the level
				// timer is started here.
				if (!GuideService.getInstance ().JudgeIsStartGuide ()) {
					UIManager.Instance.OpenWindow<TouchControllUIWindow> (null);
					GameLogicManager.instance.StartLevelTimer ();
				}
				GameLogicManager.instance.GameStart ();
			});
		});

	}

	//点击退出
	public void Button_exit ()
	{
		AudioManager.Instance.PlaySFX ("button");
		// GamePlay runs before hiding, while the mode switch and the main menu return wait for
		// both the hide and the fade.
		GameLogicManager.instance.GamePlay ();
		UIManager.Instance.HideWindow (this, () => {
			CameraFade.Instance.FadeInToOut (0.3f, 0.6f, 0.5f, () => {
				
				
				GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
				GameLogicManager.instance.backMainMenu ();
				Debug.Log ("levalData.levelID: " + levalData.levelID);
				Debug.Log ("  GameData.levalShowUnlockFXData :" + GameRuntimeData.levalShowUnlockFXData);
				Debug.Log ("关卡ID： " + GameRuntimeData.levelMapModelInfo.mapID + "  Config.unlockEndlessModelNeedPassLevel: " + unlockEndlessModelNeedPassLevelConf.value);
				// Hallowmas levels return to HallowmasWindow. Other map types show
				// ShowPlayModelWindow when the passed map is the one before the endless-mode
				// unlock level and the isShowUnlockEndlessFX pref is 0; with an unlock value of 5,
				// for example, that is after map 4. In every other case the level choice window
				// opens.
				if (GameRuntimeData.levelMapType == LevelMapType.HallowmasType) {
					UIManager.Instance.OpenWindow<HallowmasWindow> ();
				} else {
					if (GameRuntimeData.levelMapModelInfo.mapID == unlockEndlessModelNeedPassLevelConf.value - 1 && PlayerPrefs.GetInt ("isShowUnlockEndlessFX", 0) == 0) {
						UIManager.Instance.OpenWindow<ShowPlayModelWindow> ();
					} else {
						UIManager.Instance.OpenWindow<GameLevelChooseWindow> ();
					}
				}
			});

		});
	}

	/// <summary>
	/// The base exit path reuses the exit button handler.
	/// </summary>
	public override void Button_Exit ()
	{
		Button_exit ();

	}
}
