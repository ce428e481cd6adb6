/*
 * Drives the main menu: it shows diamonds, stamina, the stamina recovery timer and the ad
 * countdown, and routes button and toggle presses to other windows or to the start of an endless
 * game. Initialize makes the background mask opaque, gives it a render texture from the main
 * camera and resets the player button. OnShowWindow subscribes three global events and
 * OnHideWindow removes them, so the texts only follow events while the window is shown. The
 * isShowRankingListWin flag is set by the toggles and cleared by the back button and by
 * SetLogoAndInfosIsActive(true); it decides whether back closes the ranking panel or leaves the
 * menu.
 */
using UnityEngine;
using GALMETOR;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// 主菜单UI
/// </summary>
public class MainMenuWindow : UIWindowBase
{

    public GameObject logo;

    public RawImage bg_mask;

    public Text showDiamondNumberText;

    /// <summary>
    /// 玩家按钮
    /// </summary>
    public MainMenuWindow_PlayerInfo_Button pb;

    /// <summary>
    /// True while a panel opened by a toggle is on screen; Button_back reads it to choose between
    /// closing that panel and leaving for ShowPlayModelWindow.
    /// </summary>
    public bool isShowRankingListWin;

    public GameObject maskObj;

    public ToggleGroup toggleGroup;


    public Text playAD_text;

    public Text StaminaValue;

    public Text staminaTimer;

    /// <summary>
    /// Filled from ADRewardService.ts on the first OnUpdate that finds it non-null, then kept.
    /// </summary>
    private TimerRunStript timerRun;

    public override void Initialize()
    {
        // Keeps the mask's rgb and only raises alpha to 1; OnHideWindow sets it back to 0 and
        // removes the mask texture.
        bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b,1f);
        bg_mask.texture = UIMaskRenderTexture.Init(Camera.main);
        pb.Reset();
        UpdatePlayerInfo();
    }
    
    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerStaminaRecoverTimer,UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
    }

    void UpdatePlayerInfo(params object[] objs)
    {
        showDiamondNumberText.text = UserData.DiamondNumber.ToString();
        // Stamina goes in as the only argument, so UpdatePlayerStamina reads it from pars[0] just
        // as it does for the event.
        UpdatePlayerStamina(UserData.Stamina);
    }

    protected override void OnShowWindowEnd()
    {

    }

    protected override void OnHideWindow()
    {
        // The mask object is hidden on every hide, so a ranking overlay's mask does not show again
        // when the menu reopens.
        maskObj.SetActive(false);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStamina, UpdatePlayerStamina);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerStaminaRecoverTimer, UpdatePlayerStaminaRecoverTimer);
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        bg_mask.color = new Color(bg_mask.color.r, bg_mask.color.g, bg_mask.color.b, 0f);
        UIMaskRenderTexture.Remove();
    }

    public void Button_playerInfo()
    {
        AudioManager.Instance.PlaySFX("button");
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    public void Button_back()
    {
        AudioManager.Instance.PlaySFX("button");
        // With a ranking panel open, back flips the player button through pb.OnClick and hides
        // RankingListWindow instead of leaving the menu.
        if (isShowRankingListWin) {
            pb.OnClick();
            isShowRankingListWin = false;
            maskObj.SetActive(false);
            UIManager.Instance.HideWindow("RankingListWindow");

        } else {
            // ShowPlayModelWindow opens only in the destroy callback, after this window is gone.
            UIManager.Instance.DestroyWindow(this, () =>
            {
                UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
            });
        }

    }

    public override void Button_Exit()
    {
        Button_back();
    }

    /// <summary>
    /// 单机模式
    /// </summary>
    public void Button_endlessGame()
    {
        AudioManager.Instance.PlaySFX("button");

        // With no stamina only a hint is shown and no fade starts.
        if (!MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }

        // Order matters: fade to black over 0.3s, set the mode and start the game, hide this
        // window, wait for resources, then hide all windows, open the touch controls and fade back
        // in.
        CameraFade.Instance.FadeIn(0.3f, delegate {
            GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
            GameLogicManager.instance.GameStart();
            UIManager.Instance.HideWindow(this, () =>
            {
                Utils.WaitForResLoad(() =>
                {
                    UIManager.Instance.HideAllWindow();
                    UIManager.Instance.OpenWindow<TouchControllUIWindow>();
                    CameraFade.Instance.FadeOut(0.3f, null);
                });
            }, true);
        });
    }

    /// <summary>
    /// toggle 触发处理点击事件
    /// </summary>
    /// <param name="toggle"></param>
    public void OnToggleChange(Toggle toggle)
    {

        // A toggle being switched off returns here, so each change is handled once, for the toggle
        // that was turned on.
        if (!toggle.isOn)
        {
            return;
        }

        // Passing false only hides the logo; the toggles and the flag stay as they are.
        SetLogoAndInfosIsActive(false);
        switch (toggle.name)
        {
            // Hides RankingListWindow first and opens AddFriendWindow in its callback, so the two
            // panels are not shown together.
            case "Toggle_addFriend":
                AudioManager.Instance.PlaySFX("button");
                isShowRankingListWin = true;
                //加好友
                UIManager.Instance.HideWindow("RankingListWindow", () => UIManager.Instance.OpenWindow<AddFriendWindow>());
                break;

            case "Toggle_globalRanking":
                AudioManager.Instance.PlaySFX("button");
                // Global ranking hides AddFriendWindow, then opens RankingListWindow with
                // Initialize(true); it is the only case that turns maskObj on.
                UIManager.Instance.HideWindow("AddFriendWindow", () =>
                {
                    UIManager.Instance.OpenWindow<RankingListWindow>((win) =>
                    {
                        RankingListWindow _win = (RankingListWindow)win;
                        _win.Initialize(true);
                    });
                });
                isShowRankingListWin = true;
                maskObj.SetActive(true);
                break;

            case "Toggle_friends":
                AudioManager.Instance.PlaySFX("button");
                isShowRankingListWin = true;
                // Same path as global ranking but with Initialize(false), and maskObj is left as
                // it is.
                UIManager.Instance.HideWindow("AddFriendWindow", () =>
                {
                    UIManager.Instance.OpenWindow<RankingListWindow>((win) =>
                    {
                        RankingListWindow _win = (RankingListWindow)win;
                        _win.Initialize(false);
                    });
                });
                break;
            default:
                break;
        }
    }

    public void SetLogoAndInfosIsActive(bool active)
    {
        // Only showing the logo clears the toggles and the flag, which returns the menu to its
        // plain state.
        if (active)
        {
            toggleGroup.SetAllTogglesOff();
            isShowRankingListWin = false;
        }
        logo.SetActive(active);
    }

    /// <summary>
    /// 点击播放広告
    /// </summary>
    public void Button_playAD()
    {
        AudioManager.Instance.PlaySFX("button");
        if (GameLogicManager.NetWorkStateCheck(true))
        {
            // A false return from the ad service brings up the "adLoading" hint; with no network
            // nothing is attempted.
            if (!ADRewardService.PlayADVideoInMainMenu())
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "adLoading");
            }
        }
    }

    /// <summary>
    /// 钻石商店
    /// </summary>
    public void Button_DiamondShop()
    {
        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore();
    }

    /// <summary>
    /// 体力商城
    /// </summary>
    public void Button_Stamina()
    {
        AudioManager.Instance.PlaySFX("button");

        if (GameLogicManager.NetWorkStateCheck(true))
        {
            UIManager.Instance.OpenWindow<StaminaStoreWindow>();
        }
    }

    /// <summary>
    /// 更新体力
    /// </summary>
    void UpdatePlayerStamina(params object[] pars)
    {
        StaminaValue.text = pars[0].ToString();
        // When the stamina controller reports the maximum is reached, the timer text is cleared by
        // passing an empty string.
        if (MonoSingleton<StaminaChangeController>.Instance.CheckGreaterMaxStaminaNumber())
            UpdatePlayerStaminaRecoverTimer(string.Empty);
    }

    /// <summary>
    /// 更新体力回复时间
    /// </summary>
    void UpdatePlayerStaminaRecoverTimer(params object[] pars)
    {
        // Unity's object test skips the write when the text component is unassigned or destroyed.
        if (staminaTimer)
        {
            staminaTimer.text = pars[0].ToString();
        }
            
    }

    protected override void OnUpdate()
    {
        if (timerRun == null)
        {
            timerRun = ADRewardService.ts;
        }

        // While the ad timer runs, the remaining time is cast to whole seconds (75.9 becomes 75)
        // and formatted; otherwise the localized "free" text is shown.
        if (timerRun!=null && !timerRun.isFinish)
        {
            playAD_text.text = Utils.GetTimeFormat((int)timerRun.LeftCountTime,"00:00");
        }
        else
        {
            playAD_text.text = UILangLocalManager.GetText("free");
        }
    }
}
