/*
 * Drives the mode-select screen. It shows the player name, diamonds, head icon, stamina with its
 * recovery timer, the ad-button countdown and whether endless mode is unlocked, and each button
 * leads to the level, endless, role, PVP, shop, settings or stamina window. Initialize puts a
 * render texture of the main camera behind the window at full alpha, and OnHideWindow sets alpha
 * back to 0 and removes that texture. Event handlers are added in OnShowWindow and removed in
 * OnHideWindow. OnShowWindowEnd fills player info from local data right away and again when the
 * server reply raises UpdatePlayerInfo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;

public class ShowPlayModelWindow : UIWindowBase
{
    public RawImage bg_mask;
    public Button button_endlessMode;
    public Image button_endlessMode_icon;
    public Image button_endlessMode_lock;
    public Text diamondText;

    // 用户名
    public Text nameText;
    public Image headIconImage;
    public GameObject headObj;

    public GameObject ChinaVersionAudit_text;

    /// <summary>
    /// 是否没解锁无限模式
    /// </summary>
    private bool isButton_endlessMode_Lock;

    /// <summary>
    /// Effect object found by name under the endless button; it is active only during the unlock
    /// animation.
    /// </summary>
    private GameObject fx_sjs11;

    /// <summary>
    /// Its value is the level ID that must be reached to unlock endless mode, compared with levelID
    /// in ShowUnlockEndlessMode.
    /// </summary>
    private GameValueConfig conf;

    //当前活动体力值
    public Text StaminaValue;
    //体力恢复时间
    public Text staminaTimer;
    public Text playAD_text;

    /// <summary>
    /// Fetched lazily from ADRewardService.ts in OnUpdate, because that timer may not exist yet
    /// when the window opens.
    /// </summary>
    private TimerRunStript timerRun;

    protected override void OnAwake()
    {
        GameLogicManager.instance.MainMenuMusic();

        fx_sjs11 = GetInstanceObject.GetInstance(button_endlessMode.gameObject, "fx_sjs11");
        fx_sjs11.SetActive(false);

        List<GameValueConfig> gameValueConf = ConfigDataManager.GetConfig<GameValueConfig>();
        conf = GALMETOR.Utils.GetItemFromFieldValue(gameValueConf, "key", "unlockEndlessModelNeedPassLevel");

        //中国审核版本调节文本安全级别
        ChinaVersionAudit_text.SetActive(LogoShow.isChinaVersionAudit);
    }

    public override void Initialize()
    {
        bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 1);
        bg_mask.texture = UIMaskRenderTexture.Init(Camera.main);
    }

    protected override void OnShowWindow()
    {
        ShowUnlockEndlessMode();
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);

        // The unlock state is re-evaluated whenever level data changes while the window is open.
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerLevelData, ShowUnlockEndlessMode);
    }

    protected override void OnShowWindowEnd()
    {
        LoginMessageNet loginMessageNet = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();

        // The reply raises UpdatePlayerInfo, which the handler added in OnShowWindow turns into a
        // second refresh of the name and diamonds.
        loginMessageNet.GetPlayerInfo(() =>
        {
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        });

        UpdatePlayerInfo();
        SetPlayerIcon();
        // Seeds the stamina label with the locally stored value until an UpdatePlayerStamina event
        // arrives.
        UpdatePlayerStamina(UserData.Stamina);
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerLevelData, ShowUnlockEndlessMode);

        bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 0);

        UIMaskRenderTexture.Remove();
    }

    public void Button_Stamina()
    {
        AudioManager.Instance.PlaySFX("button");

        // The stamina store only opens when NetWorkStateCheck returns true.
        if (GameLogicManager.NetWorkStateCheck())
        {
            UIManager.Instance.OpenWindow<StaminaStoreWindow>();
        }
    }

    /// <summary>
    /// pars[0] is the stamina value; when it is at or above the maximum, the recovery timer label
    /// is cleared by passing an empty string.
    /// </summary>
    private void UpdatePlayerStamina(params object[] pars)
    {
        StaminaValue.text = pars[0].ToString();

        //当前体力大于等于上限时不显示，恢复倒计时
        if (MonoSingleton<StaminaChangeController>.Instance.CheckGreaterMaxStaminaNumber())
        {
            UpdatePlayerStaminaRecoverTimer(string.Empty);
        }
    }

    private void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        // Unity's bool conversion is false for a missing or destroyed Text, so the timer update is
        // skipped in that case.
        if (staminaTimer)
        {
            staminaTimer.text = pars[0].ToString();
        }
    }

    private void UpdatePlayerInfo(params object[] objs)
    {
        // Names longer than 10 characters are cut to the first 10: "ABCDEFGHIJKL" shows as
        // "ABCDEFGHIJ".
        if (UserData.nickName.Length > 10)
        {
            nameText.text = UserData.nickName.Substring(0, 10);
        }
        else
        {
            nameText.text = UserData.nickName;
        }

        diamondText.text = UserData.DiamondNumber.ToString();
    }

    public void SetPlayerIcon()
    {
        // -1 means no icon has been chosen, and the default icon stays in place.
        int iconId = PlayerPrefs.GetInt("HeadIconUse", -1);

        if (iconId != -1)
        {
            List<PlayerHeadIconConfig> conf = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();
            PlayerHeadIconConfig hconf = GALMETOR.Utils.GetItemFromFieldValue(conf, "id", iconId.ToString());

            // The sprite is only replaced if the async load returns data.
            ResourcesManager.Instance.LoadResourcesDataAsync(hconf.iconPath, data =>
            {
                if (data.MemoryData != null)
                {
                    Texture2D texture = (Texture2D)data.MemoryData;
                    headIconImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            });
        }
    }

    /// <summary>
    /// Three outcomes. Exactly at the required level with the effect never shown: the unlock
    /// animation plays once. At or past it: unlocked immediately. Below it: locked, and the icon is
    /// greyed to 86/255 (about 0.34) per channel. With a required level of 10, reaching level 10
    /// animates once, and later visits take the second branch. The second branch also sets the
    /// PlayerPrefs flag, so a player first seen past the required level never gets the animation.
    /// </summary>
    private void ShowUnlockEndlessMode(params object[] objs)
    {
        LevelData lv = UserData.playerLevelData.GetUnlockTopLevelData(LevelMapType.TraditionalForest);

        if (lv != null)
        {
            if (lv.levelID == conf.value && PlayerPrefs.GetInt("isShowUnlockEndlessFX", 0) == 0)
            {
                isButton_endlessMode_Lock = false;
                PlayerPrefs.SetInt("isShowUnlockEndlessFX", 1);
                StartCoroutine(UnlockEndlessModeAnim());
            }
            else if (lv.levelID >= conf.value)
            {
                isButton_endlessMode_Lock = false;
                button_endlessMode_icon.color = Color.white;
                button_endlessMode_lock.gameObject.SetActive(false);
                PlayerPrefs.SetInt("isShowUnlockEndlessFX", 1);
            }
            else
            {
                isButton_endlessMode_Lock = true;
                button_endlessMode_icon.color = new Color(86 / 255f, 86 / 255f, 86 / 255f, 255 / 255f);
                button_endlessMode_lock.gameObject.SetActive(true);
            }
        }
        else
        {
            Debug.LogError("lv is null");
        }
    }

    /// <summary>
    /// Timeline: the effect turns on, the icon starts fading to white after 0.5 s, the lock hides
    /// 0.3 s later, and the effect turns off 1 s after that, 1.8 s in total.
    /// </summary>
    private IEnumerator UnlockEndlessModeAnim()
    {
        fx_sjs11.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        button_endlessMode_icon.DOColor(Color.white, 0.35f);

        yield return new WaitForSeconds(0.3f);

        button_endlessMode_lock.gameObject.SetActive(false);

        yield return new WaitForSeconds(1);

        fx_sjs11.SetActive(false);
    }

    public void Button_headIcon()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        SDKManager.Instance.LogEvent("角色按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("角色按钮点击", "Button_roleChange");

        AudioManager.Instance.PlaySFX("button");

        UIManager.Instance.OpenWindow<PlayerHeadIconWindow>();
    }

    public void Button_levelGameModel()
    {
        SDKManager.Instance.LogEvent("关卡模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("关卡模式按钮点击", "Button_levelGameModel");

        AudioManager.Instance.PlaySFX("button");

        CameraFade.Instance.FadeInToOut(0.4f, 0.45f, 0.5f, delegate
        {
            //这里做防压栈处理
            UIManager.Instance.HideWindow(this, null, true);
            UIManager.Instance.OpenWindow<GameLevelChooseWindow>();
        });
    }

    public void Button_endlessGameModel()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        SDKManager.Instance.LogEvent("无尽模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("无尽模式按钮点击", "Button_endlessGameModel");

        AudioManager.Instance.PlaySFX("button");

        // A locked endless mode shows a hint carrying the required level instead of opening
        // anything.
        if (isButton_endlessMode_Lock)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "pleasePassLevel", conf.value);
            return;
        }

        // MainMenuWindow opens from the hide callback, so it appears only after this window has
        // finished hiding.
        UIManager.Instance.HideWindow(this, delegate
        {
            UIManager.Instance.OpenWindow<MainMenuWindow>();
        }, true);
    }

    public void Button_option()
    {
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.OpenWindow<SettingWindow>();
    }

    /// <summary>
    /// 角色按钮点击
    /// </summary>
    public void Button_roleChange()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("button");

        CameraFade.Instance.FadeInToOut(0.3f, 0.45f, 0.3f, delegate
        {
            //这里做防压栈处理
            UIManager.Instance.HideWindow(this, null, true);
            UIManager.Instance.OpenWindow<RoleChangeWindow>();
        });
    }

    /// <summary>
    /// 竞技场点击
    /// </summary>
    public void Button_PVP()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        SDKManager.Instance.LogEvent("PVP模式按钮点击", string.Empty);
        SDKManager.ButtonClickEvt("PVP模式按钮点击", "Button_PVP");

        AudioManager.Instance.PlaySFX("button");

        if (GameLogicManager.NetWorkStateCheck())
        {
            // Every window is hidden before the match window opens.
            UIManager.Instance.HideAllWindow();
            UIManager.Instance.OpenWindow<PVPMatchWindow>();
        }
    }

    /// <summary>
    /// 钻石商店按钮点击
    /// </summary>
    public void Button_DiamondShop()
    {
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore();
    }

    //防压栈
    public override void Button_Exit()
    {
        // The joined window names are used only for the log line below.
        string[] shownWindowNames = UIManager.Instance.GetAllShowWindowInCache();

        string nameStr = string.Empty;

        foreach (var name in shownWindowNames)
        {
            nameStr += name;
        }

        Debug.Log("Button_Exit:UIManager.Instance.GetAllShowWindowInCache: " + nameStr);

        //因为主界面压着一个UIMaskRenderTexture界面，为一个窗口，所以这里为1
        if (UIManager.Instance.GetAllShowWindowInCache().Length == 1)
        {
            Debug.Log(" Application.Quit");
            // When more windows are open, back does nothing on this screen.
            AthenaSDKV4.AthenaSDK.getInstance().Invoke("platform", "exit");
        }
    }

    /// <summary>
    /// AD按钮点击
    /// </summary>
    public void Button_playAD()
    {
        AudioManager.Instance.PlaySFX("button");

        if (GameLogicManager.NetWorkStateCheck())
        {
            // A false return means no ad could be played, so a loading hint is shown.
            if (!ADRewardService.PlayADVideoInMainMenu())
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "adLoading");
            }
        }
    }

    /// <summary>
    /// Runs every frame. While the ad cooldown timer is running, the button shows the remaining
    /// time truncated to whole seconds (75.8 becomes 75) formatted by GetTimeFormat. Otherwise it
    /// shows the localized "free" text.
    /// </summary>
    protected override void OnUpdate()
    {
        if (timerRun == null)
        {
            timerRun = ADRewardService.ts;
        }

        if (timerRun != null && !timerRun.isFinish)
        {
            playAD_text.text = GALMETOR.Utils.GetTimeFormat((int)timerRun.LeftCountTime, "00:00");
        }
        else
        {
            playAD_text.text = UILangLocalManager.GetText("free");
        }
    }
}
