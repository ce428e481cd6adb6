/*
 * Drives the level-select screen for the TraditionalForest map. It groups the map's levels into
 * tiers of five, scrolls to and highlights the highest unlocked level, and shows stamina,
 * diamonds, stars and the top scorer of the chosen level. Data arrives through GlobalEvent
 * handlers that are attached only while the window is shown. Level-data replies rebuild the tiers
 * and call showUI. ChooseLevel requests the selected level's top player, and that reply arrives in
 * UpdateLevelHighScorePlayer. Choosing a level also stores its map data in GameRuntimeData, and
 * Button_playGame refuses to start without it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class GameLevelChooseWindow : UIWindowBase 
{
	/// <summary>
	/// Number of levels per tier row; CreateTopLevelItem slices the level list into chunks of this
	/// size.
	/// </summary>
	const int ItemHaveLevelCount = 5;

	public Text StaminaValue;
	public Text staminaTimer;
	public Text showDiamondNumberText;

	public Text ShowStarNumber;

	PlayerLevelDataNet playerLevelDataNet;
	public GameObject go_PlayButton;

	bool runOnce;
	/// <summary>
	/// Level buttons known to the window; every lookup scans this list, and AddLevelShowItem keeps
	/// each button in it once.
	/// </summary>
	public List<LevelShowItem> allLevelShowItem = new List<LevelShowItem>();

	public LevelTopPlayerInfoShow ShowTopPlayerInfoObj;
	/// <summary>
	/// Last top-player reply accepted for the chosen level; Button_playGame copies it into
	/// GameRuntimeData when a game starts.
	/// </summary>
	LevelHighScorePlayer tempLevelHighScorePlayer;
	public GameLevelChoose_Dialog Dialog;
	LevelShowItem clickItem;

	[HideInInspector]
	public LevelShowItem chooseLevelShowItem;
	public Scrollbar scrollbar;

	public GameObject levelTopShowItemObj;
	public GameObject levelTopShowItem_BottomObj;
	/// <summary>
	/// Pool of tier objects, with the bottom tier at index 0; rebuilds reuse entries by index and
	/// only instantiate past the end of the list.
	/// </summary>
	private List<GameObject> levelTopShowItemObjList = new List<GameObject>();
	public Transform levelTopShowItemObjParent;

	public Text playAD_text;

	public override void Initialize()
	{
		// Unlocking by stars first means the tiers built next already include any level the
		// current star count opens.
		UserData.playerLevelData.UnlockNextLevelUseStarNumber(LevelMapType.TraditionalForest);

		CreateTopLevelItem(UserData.playerLevelData.playerlevelMes[LevelMapType.TraditionalForest]);
			
		Dialog.gameObject.SetActive(false);
		UpdatePlayerStamina(UserData.Stamina);

		UpdatePlayerInfo();
	}

	protected override void OnShowWindow()
	{
		// These handlers stay attached only until OnHideWindow removes them, so updates sent while
		// the window is hidden are not applied here.
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.AddEvent(EventEnum.UpdatePlayerLevelData, UpdatePlayerLevelData);
		GlobalEvent.AddEvent(EventEnum.UpdateLevelHighScorePlayer, UpdateLevelHighScorePlayer);
	}

	protected override void OnHideWindow () 
	{
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
		GlobalEvent.RemoveEvent (EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
		GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerLevelData, UpdatePlayerLevelData);
		GlobalEvent.RemoveEvent(EventEnum.UpdateLevelHighScorePlayer, UpdateLevelHighScorePlayer);
	}

	protected override void OnShowWindowEnd()
	{
		if (GameLogicManager.NetWorkStateCheck() && !runOnce)
		{
			runOnce = true;
		}

		// The replies to both requests come back through the UpdatePlayerLevelData event, which
		// rebuilds the tiers and calls showUI again.
		playerLevelDataNet = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
		playerLevelDataNet.GetPlayerLevelData();

		// 获取万圣节关卡
		PlayerLevelDataNet hallowmasLevelDataNet = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
		hallowmasLevelDataNet.GetPlayerHallowmasLevelData();

		// 暂时存储
		UserData.playerLevelData.SavePlayerLevelDataToLocal();

		showUI();
	}

	void UpdatePlayerStamina(params object[] pars)
	{
		// pars[0] is the stamina value; Initialize also calls this handler directly with
		// UserData.Stamina.
		StaminaValue.text = pars [0].ToString();
        // When the stamina controller reports stamina above its maximum, the recovery countdown
        // text is cleared to an empty string.
        if (MonoSingleton<StaminaChangeController>.Instance.CheckGreaterMaxStaminaNumber())
        {
            UpdatePlayerStaminaRecoverTimer(string.Empty);
        }
	}

	void UpdatePlayerStaminaRecoverTimer(params object[] pars)
	{
		staminaTimer.text = pars [0].ToString();
	}

	void UpdatePlayerLevelData(params object[] pars)
	{
		CreateTopLevelItem(UserData.playerLevelData.playerlevelMes[LevelMapType.TraditionalForest]);

		// A pending unlock effect plays once on its level's button and is then cleared, so later
		// refreshes don't replay it.
		if (GameRuntimeData.levalShowUnlockFXData != null)
		{
			GetLevelShowItem(GameRuntimeData.levalShowUnlockFXData.levelID).ShowNewUnlock(1f);
			GameRuntimeData.levalShowUnlockFXData = null;
		}

		showUI();
	}

	void UpdateLevelHighScorePlayer(params object[] paras)
	{
		LevelHighScorePlayer highScorePlayer = (LevelHighScorePlayer)paras[0];
		// A null reply hides the top-player panel and leaves the stored top player as it was.
		if (highScorePlayer == null)
		{
			ShowTopPlayerInfoObj.gameObject.SetActive(false);
			return;
		}

		// Replies for a level other than the current selection are dropped, so a late answer to an
		// earlier ChooseLevel can't overwrite the panel.
		if (chooseLevelShowItem != null && chooseLevelShowItem.levelData.levelID != highScorePlayer.levelID)
		{
			return;
		}
			
		tempLevelHighScorePlayer = highScorePlayer;

		bool showDiamondAdd = false;
		// The result flag is reset on the first reply that reaches this point, so the diamond
		// bonus can show at most once. It also needs the player's own record on the level just
		// played and a top award above zero.
		if (GameRuntimeData.isCheckHeightResult)
		{
			GameRuntimeData.isCheckHeightResult = false;
			// 说明是这一局的最高纪录 分数是排行榜第一名，而且关卡等也匹配
			if (GameRuntimeData.levalResultData != null && highScorePlayer.id == UserData.ID && highScorePlayer.levelID == GameRuntimeData.levalResultData.levelID
				&& GameRuntimeData.getTopAwardDiamond > 0)
			{
				showDiamondAdd = true;
			}
		}

		ShowTopPlayerInfoObj.gameObject.SetActive(true);
		ShowTopPlayerInfoObj.Initialize(highScorePlayer, showDiamondAdd, showDiamondNumberText);
	}

	public void showUI()
	{
		// FocusTopUnlockItem also starts scrolling toward the item; selecting that same item then
		// requests its top player.
		LevelShowItem unlockItem = FocusTopUnlockItem();
		ChooseLevel(unlockItem);

		UpdatePlayerInfo();

		// Owned stars over total stars for the map, e.g. "24/45".
		ShowStarNumber.text = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest) + "/" + UserData.playerLevelData.GetAllStarNumber(LevelMapType.TraditionalForest);

		// Unity's implicit bool is false for a null or destroyed component, so with no unlocked
		// level the play button is left as it was.
		if (unlockItem)
		{
			ShowPlayButton(unlockItem.levelData.levelID);
		}
	}

	public void ShowPlayButton(int levelID)
	{
		go_PlayButton.SetActive(true);
	}

	void UpdatePlayerInfo(params object[] objs)
	{
		showDiamondNumberText.text = UserData.DiamondNumber.ToString();
	}

	public void Button_playGame()
	{
        AudioManager.Instance.PlaySFX("button");
        // ChooseLevel sets this map data; without a chosen level nothing is started.
        if (GameRuntimeData.levelMapModelInfo == null)
		{
			Debug.LogError("地图数据为空");
			return;
		}

		if (!MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame())
		{
			GlobalEvent.DispatchEvent (EventEnum.ShowSmallHintDialog, "nosTamina");
			return;
		}
			
		// Runtime data is filled before GameStart so the game has the map type and the top player
		// of the chosen level.
		GameRuntimeData.levelMapType = LevelMapType.TraditionalForest;
		GameRuntimeData.levelHighScorePlayer = tempLevelHighScorePlayer;

		GameLogicManager.instance.currentGameModel = GameModel.missionModel;
		GameLogicManager.instance.GameStart();
		// Once the fade-in ends, every window except the guide is hidden. Touch controls and the
		// level timer start here only when no guide is starting, and the fade-out waits for
		// resources to load.
		CameraFade.Instance.FadeIn(0.3f, delegate {
			UIManager.Instance.HideAllWindow(UIManager.Instance.GetUIWindowInCache<GuideWindow>());
			if(!GuideService.getInstance().JudgeIsStartGuide())
			{
				UIManager.Instance.OpenWindow<TouchControllUIWindow>();
				GameLogicManager.instance.StartLevelTimer();
			}
			Utils.WaitForResLoad(()=>{
				CameraFade.Instance.FadeOut();
			});
		});
	}

	/// <summary>
	/// Opens the diamond-unlock dialog for a level button; the dialog prices the unlock from that
	/// level's star requirement.
	/// </summary>
	public void OpenDialog(LevelShowItem item)
	{
		clickItem = item;
		Dialog.gameObject.SetActive(true);
		Dialog.Initialize(item);
	}

	public void Button_back()
	{
		AudioManager.Instance.PlaySFX ("button");
		CameraFade.Instance.FadeInToOut (0.3f, 0.2f, 0.3f, delegate {
			UIManager.Instance.HideWindow(this, delegate {
				UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
			});
		});
	}

	public override void Button_Exit()
	{
		// A back press closes an open dialog first. It leaves the screen only when this is the
		// sole shown window, so it does nothing while another window is on top.
		if(Dialog.gameObject.activeSelf)
		{
			Dialog.Button_dialog_No();
		}
		else if(UIManager.Instance.GetAllShowWindowInCache().Length == 1)
		{
			Button_back();
		}
	}

	public void ChooseLevel(LevelShowItem chooseLevelShowItem)
	{
		// 这个是重设置关卡按钮状态
		if (this.chooseLevelShowItem != chooseLevelShowItem)
		{
			ShowTopPlayerInfoObj.gameObject.SetActive(false);
		}

		// The previous button is un-highlighted even when the same item is chosen again; it is
		// highlighted again below.
		if (this.chooseLevelShowItem)
		{
			this.chooseLevelShowItem.CancelChoose();
		}

		// With a null item the old highlight is cleared, but the stored selection and map data
		// stay unchanged.
		if (chooseLevelShowItem == null)
		{
			return;
		}

		this.chooseLevelShowItem = chooseLevelShowItem;

		this.chooseLevelShowItem.Choose();

		// This is the map data that Button_playGame checks before starting.
		GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, chooseLevelShowItem.levelData.levelID);
		// 去取这个关卡的最高解锁用户
		PlayerLevelDataNet playerLevelDataNet = NetworkManager.Instance.GetMessageController<PlayerLevelDataNet>();
		playerLevelDataNet.GetPlayerLevelTopOwnerData(chooseLevelShowItem.levelData.levelID);
	}

	public void AddLevelShowItem(LevelShowItem item)
	{
		if (!allLevelShowItem.Contains(item))
		{
			allLevelShowItem.Add(item);
		}
	}

	public LevelShowItem GetUnlockTopLevel()
	{
		// Finds the unlocked button with the largest levelID. Because of >=, a tie goes to the
		// later entry and ID 0 still counts. Returns null when the list is empty or every level is
		// locked.
		int topID = 0;
		LevelShowItem topItem = null;
		for (int i = 0; i < allLevelShowItem.Count; i++)
		{
			if (!allLevelShowItem[i].levelData.isLock && allLevelShowItem[i].levelData.levelID >= topID)
			{
				topID = allLevelShowItem[i].levelData.levelID;
				topItem = allLevelShowItem[i];
			}
		}

		return topItem;
	}

	public LevelShowItem GetLevelShowItem(int levelID)
	{
		LevelShowItem tempLevelShowItem = null;

		// Keeps the last button whose ID matches; null if none does.
		for (int i = 0; i < allLevelShowItem.Count; i++)
		{
			if (allLevelShowItem[i].levelData.levelID == levelID)
			{
				tempLevelShowItem = allLevelShowItem[i];
			}
		}
		return tempLevelShowItem;
	}

	public LevelShowItem FocusTopUnlockItem()
	{
		LevelShowItem item = GetUnlockTopLevel();

		// Right after a game result, the level just played is focused instead of the highest
		// unlocked one. Its ID is read from the map data stored when that level was chosen.
		if (GameRuntimeData.isCheckHeightResult)
		{
			item = GetLevelShowItem(GameRuntimeData.levelMapModelInfo.mapID);
		}

		if (item)
		{
			StartCoroutine(ShowOnUnlockItem(item.levelData.levelID));
		}

		return item;
	}
	IEnumerator ShowOnUnlockItem(int index)
	{
		// Waiting for the end of the frame applies the scroll value after that frame's UI updates.
		yield return new WaitForEndOfFrame();
		float temp = 0f;
		int count = UserData.playerLevelData.playerlevelMes[LevelMapType.TraditionalForest].Count;
		// index is a levelID. The list is split into thirds by integer division, with offsets of
		// -0.5, +1 and +1.5. With 30 levels, level 5 gives 4.5/30 = 0.15, level 15 gives 16/30 ≈
		// 0.53, and level 25 gives 26.5/30 ≈ 0.88.
		if (index <= (count / 3))
		{
			temp = index * 1f - 0.5f;
		}
		else if (index > (count / 3) && index <= (count * 2 / 3))
		{
			temp = index * 1f + 1f;
		}
		else
		{
			temp = index * 1f + 1.5f;
		}

		float value = (temp / count);

		value = Mathf.Clamp01(value);

		scrollbar.value = value;
	}

	public void CreateTopLevelItem(List<LevelData> playerlevelMes)
	{
		// With 23 levels, itemCount is 4. The bottom tier gets levels 0–4, the loop fills tiers
		// 1–3 with 5–19, and the remainder tier 4 gets 20–22. With fewer than five levels, the
		// bottom tier holds them all.
		int allCount = playerlevelMes.Count;

		int itemCount = allCount / ItemHaveLevelCount;
		levelTopShowItem_BottomObj.SetActive(true);

		LevelTopShowItem item = levelTopShowItem_BottomObj.GetComponent<LevelTopShowItem>();

		item.Initialize(playerlevelMes.GetRange(0, itemCount > 0 ? ItemHaveLevelCount : playerlevelMes.Count));

		// The bottom tier enters the pool only on the first build, with difficulty 1; later
		// rebuilds reuse it.
		if (levelTopShowItemObjList.Count == 0)
		{
			levelTopShowItemObjList.Add(levelTopShowItem_BottomObj);
			levelTopShowItem_BottomObj.GetComponent<LevelTopShowItem>().ShowLevelDifficult(1);
		}

		// Starts at 1 because tier 0 is the bottom object filled above.
		for (int i = 1; i < itemCount; i++)
		{
			CreateLevelTopShowItem(i, playerlevelMes.GetRange(i * ItemHaveLevelCount, ItemHaveLevelCount) );
		}

		// When itemCount is 0 the bottom tier already holds every level, so no remainder tier is
		// made.
		if (itemCount > 0)
		{
			if (allCount % ItemHaveLevelCount > 0)
			{
				CreateLevelTopShowItem(itemCount, playerlevelMes.GetRange(itemCount * ItemHaveLevelCount, allCount % ItemHaveLevelCount));
			}
		}
	}

	void CreateLevelTopShowItem(int index, List<LevelData> datas)
	{
		GameObject levelTopShowItem = null;
		// Only indexes past the pool instantiate a new tier; earlier ones are reused and refilled.
		if (index >= levelTopShowItemObjList.Count)
		{
			levelTopShowItem = Instantiate(levelTopShowItemObj);
			levelTopShowItemObjList.Add(levelTopShowItem);
		}
		else
		{
			levelTopShowItem = levelTopShowItemObjList[index];
		}

		levelTopShowItem.SetActive(true);
		levelTopShowItem.transform.SetParent(levelTopShowItemObjParent);
		levelTopShowItem.GetComponent<LevelTopShowItem>().Initialize(datas);
		// A tier's difficulty is its index in the pool.
		levelTopShowItem.GetComponent<LevelTopShowItem>().ShowLevelDifficult(index);
	}

	// 体力
	public void Button_Stamina()
	{
		AudioManager.Instance.PlaySFX("button");
		// The stamina store opens only when the network check passes.
		if (GameLogicManager.NetWorkStateCheck())
		{
			UIManager.Instance.OpenWindow<StaminaStoreWindow>();
		}
	}
		
	// 广告视频
	public void Button_playAD()
	{
		AudioManager.Instance.PlaySFX("button");
		// The loading hint shows only when the network check passes but no main-menu video could
		// be played.
		if (GameLogicManager.NetWorkStateCheck() && !ADRewardService.PlayADVideoInMainMenu())
		{
			GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "adLoading");
		}
	}

	public void Button_DiamondShop()
	{
        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore ();
	}

	public void Button_hallowmasLevel()
	{
		AudioManager.Instance.PlaySFX("button");
		CameraFade.Instance.FadeInToOut(0.4f, 0.45f, 0.5f, delegate {
			UIManager.Instance.HideWindow(this, null, true);
			UIManager.Instance.OpenWindow<HallowmasWindow>();
		});
	}

	TimerRunStript timerRun;
	protected override void OnUpdate()
	{
		// Fetched lazily until ADRewardService provides a timer; once found, it is kept.
		if (timerRun == null)
		{
			timerRun = ADRewardService.ts;
		}
		if (timerRun != null && !timerRun.isFinish)
		{
			// Shows the remaining time while the ad timer runs, otherwise the localized "free"
			// label.
			playAD_text.text = Utils.GetTimeFormat((int)timerRun.LeftCountTime, "00:00");
		}
		else
		{
			playAD_text.text = UILangLocalManager.GetText("free");
		}
	}
}
