/*
 * Runs the PvP stake-and-match screen. After checking network, diamonds and stamina, it asks
 * PVPMatchNet to start matching and, on response Code "0", to confirm, then fills and shows the
 * ready panel. Three panels take turns: PutDiamond_obj to choose the stake, Matching_obj while
 * waiting, and pk_ready once an opponent is confirmed. Watching an ad sets
 * GameRuntimeData.PlayADInPVP, which is sent with the confirm and cleared once the confirm
 * returns. Test model calls run next to the network calls.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;
using GALMETOR;

/// <summary>
/// pvp匹配主窗口
/// </summary>
public class PVPMatchWindow : UIWindowBase
{
    public Text Diamond_text;

    public Text content_text;

    public Text beSearching_text;

    public Image time_Image;

    public GameObject PutDiamond_obj;
    public GameObject Matching_obj;

    public PVPMatch_PK_Ready pk_ready;

    private void Start()
    {
        // The line break is passed to the localized text as an argument.
        content_text.text = UILangLocalManager.GetText("betExplain", System.Environment.NewLine);
        beSearching_text.text = UILangLocalManager.GetText("beSearching");
    }
    /// <summary>
    /// Each time the window is initialized it returns to the stake panel with the ready panel
    /// hidden.
    /// </summary>
    public override void Initialize()
    {
        pk_ready.gameObject.SetActive(false);
        PutDiamond_obj.SetActive(true);
        Matching_obj.SetActive(false);
        UpdatePlayerInfo();
    }

    protected override void OnShowWindow()
    {
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
    }


    protected override void OnHideWindow()
    {
        base.OnHideWindow();
        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
    }

    void UpdatePlayerInfo(params object[] objs)
    {
        Diamond_text.text = UserData.DiamondNumber.ToString();
    }

    /// <summary>
    /// pvp匹配
    /// </summary>
    /// <param name="diamond_num"></param>
    public void Button_match(int diamond_num)
    {
        AudioManager.Instance.PlaySFX("button");

        if (!GameLogicManager.NetWorkStateCheck(true))
        {
            return;
        }

        // Checks run in the order network, diamonds, stamina; each failure returns before
        // Matching_obj is shown.
        if (diamond_num > UserData.DiamondNumber)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
            return;
        }

        if (!MonoSingleton<StaminaChangeController>.Instance.HaveStaminaToStartGame())
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "nosTamina");
            return;
        }
        Matching_obj.SetActive(true);
        PVPMatchNet pvpmatchnet = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
        pvpmatchnet.StartMatching(diamond_num, MultiplayerObjectManager.GetSavePlayerID(), (mes) =>
        {
            // Only Code "0" leads to confirmation; any other code leaves the matching panel up.
            if (mes["Code"].ToString() == "0")
            {
                PVPMatchNet pvpmatchnet2 = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
                pvpmatchnet2.ConfirmMatching(GameRuntimeData.PlayADInPVP, (m) =>
                {
                    // The ready panel is given the StartMatching response mes, not the confirm
                    // response m.
                    pk_ready.Initialize(mes);
                    StartPK_Ready();
                    //设置不使用1.5倍奖励
                    GameRuntimeData.PlayADInPVP = false;
                });

                if (UserData.TestModel)
                {
                    PVPTestModel.ConfirmMatch();
                }
            }
        });


        if (UserData.TestModel)
        {
            PVPTestModel.StartMatch(diamond_num);
        }
    }

    public override void Button_Exit()
    {
        // While matching, exit does nothing; Button_Matching_back is the way to cancel.
        if (Matching_obj.activeSelf)//匹配中
        {
            return;
        }
        AudioManager.Instance.PlaySFX("button");
        UIManager.Instance.HideWindow(this, ()=> {  UIManager.Instance.OpenWindow<ShowPlayModelWindow>(); });
    }

    #region 匹配中返回上一步

    public void Button_Matching_back()
    {
        AudioManager.Instance.PlaySFX("button");
        // Switches back to the stake panel before telling the server to cancel.
        Matching_obj.SetActive(false);
        PutDiamond_obj.SetActive(true);
        PVPMatchNet pvpmatchnet = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
        pvpmatchnet.CancelMatching();

        if (UserData.TestModel)
        {
            PVPTestModel.CanelMatch();
        }
    }
    #endregion

    #region 匹配开始
    void StartPK_Ready()
    {
        pk_ready.gameObject.SetActive(true);
        PutDiamond_obj.SetActive(false);
    }
    #endregion

    public void Button_DiamondShop()
    {
        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore();
    }

    public void Button_PlayAD()
    {
        AudioManager.Instance.PlaySFX("button");
        // In the editor the flag is set at once and logged; elsewhere only the ad callback sets
        // it.
        if (Application.isEditor)
        {
            GameRuntimeData.PlayADInPVP = true;
            Debug.Log("GameData.PlayADInPVP:"+ GameRuntimeData.PlayADInPVP);
        }
        bool hasLoadAD = ADRewardService.PlayADVideoInPVP(()=>
        {
            Debug.Log("回调 PVP");
            GameRuntimeData.PlayADInPVP = true;
        });
        // A false return means the ad could not be played, so the "adLoading" hint is shown and
        // the flag stays unset.
        if (!hasLoadAD)//没有加载完成不让点击
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "adLoading");
        }
    }
}
