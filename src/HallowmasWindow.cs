/*
 * Runs the Hallowmas level map: a ring of candle items, one per level, built from the player's
 * saved Hallowmas level data, plus decorative click reactions. OnAwake builds all the candles.
 * OnShowWindowEnd either lights the newly unlocked candle from
 * GameRuntimeData.levalShowUnlockFXData or refreshes every candle, then checks for a first full
 * clear and opens the award notice dialog. The firstTimePassHallowmas pref links Initialize, which
 * shows the dark pumpkin until the pref is set, and JudgeFirstPassAllLevel, which sets it and
 * fades the pumpkin out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HallowmasWindow : UIWindowBase {

	int levelNum = 10;
	float candleStep;
	List<CandleItems> candleItemList = new List<CandleItems>();
	public GameObject itemPrefab;
	public GameObject parent_OBJ;
	public HallowmasNoticeDialog Dialog;
	public GameObject go_pumpkin_dark, go_allPass;
	public Text FaceBookInfo;

	public Transform tr_LeftHead;
	public Button B_LeftHead;
	public Transform tr_RightHead;
	public Button B_RightHead;
	public Animator ani_Crow;
	public GameObject FX_Bats;
	Vector3 headRotateStep = new Vector3 (0, 0, 40);
	float n_headAniTime = 0.5f;
	int l_headRotateDir = 1;
	bool b_haveBat = true;
	float n_batCD = 3;
	float n_batHide = 2;


	protected override void OnAwake(){

		// Integer division: with 10 levels, each candle sits 36 degrees after the previous one.
		candleStep = 360 / levelNum;
		itemPrefab.SetActive (false);
		InitializeCandleItems();
		FX_Bats.SetActive (false);

		go_allPass.SetActive (false);

		FaceBookInfo.text = UILangLocalManager.GetText ("FaceBookInfo");
	}

	/// <summary>
	/// After a tree click, n_batCD counts down from 3 seconds; on the frame after it reaches zero
	/// or below, the bats can be triggered again.
	/// </summary>
	protected override void OnUpdate ()
	{
		if (!b_haveBat && n_batCD > 0) {
			n_batCD -= Time.deltaTime;
		} else if (!b_haveBat) {
			b_haveBat = true;
		}
	}

	public override void Initialize(){
		AudioManager.Instance.PlayMusic ("HallowmasBG", true);
		if (PlayerPrefs.GetInt ("firstTimePassHallowmas", 0) == 1) {
			go_pumpkin_dark.SetActive (false);
		} else {
			go_pumpkin_dark.SetActive (true);
		}
	}
	protected override void OnShowWindowEnd ()
	{
		go_allPass.SetActive (false);

		// With unlock data for level id, candles 0 to id-1 are refreshed, candle id shows that it
		// can be lit, and candle id-1 gets LightFireLater. Both indices need id to be from 1 to
		// levelNum-1.
		if (GameRuntimeData.levalShowUnlockFXData != null) {

			int id = GameRuntimeData.levalShowUnlockFXData.levelID;

			InitializeSomeCandleItems (id);
			candleItemList [id].ShowCanFireCandle ();
			candleItemList [id - 1].LightFireLater ();
		} else {
			InitializeCandleItems ();
		}

		JudgeFirstPassAllLevel ();

		OpenNoticeDialog ();
	}
		
	void InitializeCandleItems()
	{
		InitializeSomeCandleItems (levelNum);
	}
		
	/// <summary>
	/// Refreshes the first num candles, creating any that do not exist yet and rotating candle i by
	/// -candleStep*i, for example -108 degrees for i = 3. The saved level list needs at least num
	/// entries.
	/// </summary>
	void InitializeSomeCandleItems (int num)
	{
		List<LevelData> levelDatas = UserData.playerLevelData.playerlevelMes [LevelMapType.HallowmasType];
		for (int i = 0; i < num; i++) {
			CandleItems cItem;
			if (i > candleItemList.Count - 1) {
				GameObject obj = GameObject.Instantiate (itemPrefab);
				obj.SetActive (true);
				obj.transform.SetParent (parent_OBJ.transform);
				obj.transform.localEulerAngles = new Vector3 (0, 0, -candleStep * i);

				cItem = obj.GetComponent<CandleItems> ();
				candleItemList.Add (cItem);
			} else {
				cItem = candleItemList [i];
			}

			cItem.Initialize (i, levelDatas [i]);


		}
	}
		

	void JudgeFirstPassAllLevel()
	{
		bool _pass_OneInLevel = UserData.playerLevelData.playerlevelMes [LevelMapType.HallowmasType] [levelNum-1].isPass;//最后一关是否已通过
		bool _first_Pass_All = PlayerPrefs.GetInt ("firstTimePassHallowmas", 0) == 0;
		// This runs only once, because the pref is set after the all-pass effect and later visits
		// skip it.
		if (_pass_OneInLevel && _first_Pass_All) {
			Debug.LogError ("万圣节关卡全部通过");
			PassAllLevel ();
			PlayerPrefs.SetInt ("firstTimePassHallowmas", 1);
		}
	}
	public void PassAllLevel()
	{
		go_allPass.SetActive (true);
		// The pumpkin fade waits 4 seconds so the all-pass display can be seen first.
		Invoke ("Lightingpumpkinlamp", 4);
	}
	public void Lightingpumpkinlamp()
	{
		AnimSystem.UguiAlpha (go_pumpkin_dark, 1, 0, 1, InteType.OutQuart);
		go_allPass.SetActive (false);
	}

	public override void Button_Exit ()
	{
		// Exit first closes an open notice dialog and leaves the window only when no dialog is
		// showing.
		if (Dialog.gameObject.activeSelf) {
			Dialog.Close ();
		} else {
			Button_back ();
		}
	}

	void OpenNoticeDialog()
	{
		Dialog.Open ();
	}

	public void Button_ClickFaceBook()
	{
		Application.OpenURL ("https://www.facebook.com/example-game-page");
		List<LikeHallowmasAwardConfig> conf = ConfigDataManager.GetConfig<LikeHallowmasAwardConfig> ();
		// After 0.8 seconds, the first LikeHallowmasAwardConfig entry is unlocked and its tip
		// window shown, unless the list is empty or that entry is already unlocked.
		SetTimeout.add (0.8f, () => {
			
			if(conf.Count > 0){
				PlayerPartType p_Type = (PlayerPartType)Enum.Parse(typeof(PlayerPartType), conf[0].playerPartType);
				if(Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(p_Type, conf[0].id))
					return;

				Singleton<PlayerPartUnlockDataController>.Instance.Unlock(p_Type, conf[0].id);

				UIManager.Instance.OpenWindow<UnlockItemTipWindow>((win) =>{
				UnlockCondition cond = new UnlockCondition();
				cond.id = conf[0].id;
				cond.playerPartType = p_Type;
				((UnlockItemTipWindow) win).Initialize(cond);
				});
			}

		});
		Debug.Log ("跳转到FaceBook");
	}

	public void Button_back(){
		AudioManager.Instance.PlaySFX("button");
		CameraFade.Instance.FadeInToOut(0.3f, 0.2f, 0.3f, () => {
			UIManager.Instance.HideWindow(this, () => {
				GameLogicManager.instance.MainMenuMusic();
				UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
			});
		});
		
	}

	public void Button_ClickLeftHand()
	{
		// The direction flips to -1 above 320 degrees and to +1 below 200, then the head turns 40
		// degrees; from 330, for example, it turns to 290. The button stays disabled until the
		// turn ends.
		if (tr_LeftHead.localEulerAngles.z > 320) {
			l_headRotateDir = -1;
		}
		if (tr_LeftHead.localEulerAngles.z < 200) {
			l_headRotateDir = 1;
		}
		B_LeftHead.enabled = false;
		AnimSystem.Rotate (tr_LeftHead.gameObject, tr_LeftHead.localEulerAngles, tr_LeftHead.localEulerAngles + headRotateStep * l_headRotateDir, n_headAniTime, InteType.Default, RepeatType.Once, true, delegate {
			B_LeftHead.enabled = true;
		});
		AudioManager.Instance.PlaySFX("skeleton");
	}


	public void Button_ClickRightHead()
	{

		// The direction is -1 strictly between 188 and 300 degrees and +1 strictly between 300 and
		// 326. At any other angle, including exactly 300, the last direction is kept, and that
		// direction is shared with the left head.
		if (tr_RightHead.localEulerAngles.z > 188) {
			if (tr_RightHead.localEulerAngles.z < 300) {
				l_headRotateDir = -1;
			}
				
		}
		if (tr_RightHead.localEulerAngles.z < 326) {
			if (tr_RightHead.localEulerAngles.z > 300) {
				l_headRotateDir = 1;
			}
				
		}
		B_RightHead.enabled = false;
		AnimSystem.Rotate (tr_RightHead.gameObject, tr_RightHead.localEulerAngles, tr_RightHead.localEulerAngles + headRotateStep * l_headRotateDir, n_headAniTime, InteType.Default, RepeatType.Once, true, delegate {
			B_RightHead.enabled = true;
		});
		AudioManager.Instance.PlaySFX("skeleton");
	}

	public void Button_ClickCrow()
	{
		ani_Crow.Play ("wanshengjie03");
		AudioManager.Instance.PlaySFX("cross");
	}

	public void Button_ClickGhost()
	{
		AudioManager.Instance.PlaySFX("ghost");
	}

	public void Button_ClickTree()
	{
		// The bats show for n_batHide seconds, and the tree cannot trigger them again until the 3
		// second countdown in OnUpdate ends.
		if (b_haveBat) {
			FX_Bats.SetActive (true);
			b_haveBat = false;
			n_batCD = 3;
			Invoke ("HideBats", n_batHide);
		}
	}

	void HideBats()
	{
		FX_Bats.SetActive (false);
	}

}
