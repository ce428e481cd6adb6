/*
 * Shows the end-of-run results screen for endless mode. Initialize fills the score, distance and
 * pickup labels, counts the run score up from zero, records a new personal best and starts
 * settlement and an interstitial ad. While the window is shown it listens for share success and
 * global ranking updates. After the show animation ends it sends the settlement and asks for the
 * global ranking if the network is connected, and UpdateRankList builds up to three ranking rows
 * from the reply. uiItem keeps the spawned rows between calls so they can be destroyed before a
 * rebuild.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SettleAccountsWindow : UIWindowBase
{
    public Text nowScore;
    public Text lastHeightScore;
    public Image newHeightScore;
    public Image normalScore;
    public Text distance;
    public Text coinNum;
    public Text diamondNumber;
    public Text madRunAwardNumber;
    public Transform content;
    public GameObject item;
    public GameObject loading;

    public GameObject Button_ShareObj;
    public GameObject Button_No_ShareObj;

    public Text Text_share_Diamond;

    private List<CharacterDataItem> rankList;

    private List<GameObject> uiItem = new List<GameObject>();

    /// <summary>
    /// Read once in OnAwake; its value is shown as the diamond reward for the first share of the
    /// day.
    /// </summary>
    private GameValueConfig dayFirstShareDiamondNumConf;

    protected override void OnAwake()
    {
        List<GameValueConfig> conf = ConfigDataManager.GetConfig<GameValueConfig>();
        // Picks the config entry whose "key" field equals "dayFirstShareDiamondNum".
        dayFirstShareDiamondNumConf = GALMETOR.Utils.GetItemFromFieldValue(conf, "key", "dayFirstShareDiamondNum");
    }

    public override void Initialize()
    {
        // Runs before the best score may be replaced further down, so this label always shows the
        // previous best.
        lastHeightScore.text = UserData.HighScore.ToString();
        distance.text = ((int)GameRuntimeData.MaxDistance).ToString();
        // Stored counts are scaled for display: 3 coins show as 300, 2 diamonds as 2000, 4 award
        // units as 400.
        coinNum.text = (GameRuntimeData.GetCoinNum * 100).ToString();
        diamondNumber.text = (GameRuntimeData.GetDiamondNum * 1000).ToString();
        madRunAwardNumber.text = (GameRuntimeData.MadRunAward * 100).ToString();

        if (!UserData.IsShared)
        {
            Text_share_Diamond.gameObject.SetActive(true);
            Text_share_Diamond.text = "+" + dayFirstShareDiamondNumConf.value;
        }
        else
        {
            Text_share_Diamond.gameObject.SetActive(false);
        }

        // Rows from an earlier ranking reply stay in uiItem, so the loading indicator appears only
        // while no rows exist yet.
        if (uiItem.Count == 0)
        {
            loading.SetActive(true);
        }
        else
        {
            loading.SetActive(false);
        }

        // The ranking panel stays hidden until the tween's first update callback turns it on
        // again.
        content.parent.gameObject.SetActive(false);
        // Animates the displayed score from 0 to the run score; the first callback writes each
        // intermediate value and reveals the panel, the second swaps in the active share button.
        DoTweenExteensionValueTo.Int(
            0,
            GameRuntimeData.HighScore,
            0.5f,
            0.5f,
            (value) =>
            {
                nowScore.text = value.ToString();

                content.parent.gameObject.SetActive(true);
            },
            (value) =>
            {
                Button_ShareObj.gameObject.SetActive(true);
                Button_No_ShareObj.gameObject.SetActive(false);
            });

        // This compares against the stored best before it is overwritten two lines below, so the
        // check must stay ahead of that assignment.
        if (GameRuntimeData.HighScore > UserData.HighScore)
        {
            newHeightScore.gameObject.SetActive(true);
            normalScore.gameObject.SetActive(false);
            UserData.HighScore = GameRuntimeData.HighScore;

            // Playback of a recorded endless run does not save or send playback data again; any
            // other run that beats the best does, under the endless model.
            if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_endless)
            {
                PlaybackController.Instance.SaveAndSendData(GameModel.endlessModel);
            }
        }
        else
        {
            newHeightScore.gameObject.SetActive(false);
            normalScore.gameObject.SetActive(true);
        }

        GameLogicManager.instance.EndlessSettleAccounts();
        ADRewardService.PlayInterstitialADInEndless();
    }


    protected override void OnShowWindow()
    {
        // Both handlers are removed again in OnHideWindow, so they only fire while the window is
        // shown.
        GlobalEvent.AddEvent(EventEnum.ShareSuccess, OnShareSuccess);
        GlobalEvent.AddEvent(EventEnum.UpdateRankListGlobal, UpdateRankList);
    }

    protected override void OnHideWindow()
    {
        GlobalEvent.RemoveEvent(EventEnum.ShareSuccess, OnShareSuccess);
        GlobalEvent.RemoveEvent(EventEnum.UpdateRankListGlobal, UpdateRankList);
    }

    private void OnShareSuccess(params object[] obj)
    {
        if (!UserData.IsShared)
        {
            Text_share_Diamond.gameObject.SetActive(false);
        }
    }

    protected override void OnShowWindowEnd()
    {
        // When offline, nothing is sent and no ranking arrives, so the loading indicator stays in
        // whatever state Initialize left it.
        if (GALMETOR.NetworkManager.Instance.networkState == NetworkState.Connected)
        {
            GameSettlementNet gameSettlement = GALMETOR.NetworkManager.Instance.GetMessageController<GameSettlementNet>();
            gameSettlement.SendGameSettlementToServer();

            RankingListMessageControl rankList = GALMETOR.NetworkManager.Instance.GetMessageController<RankingListMessageControl>();

            rankList.GetGlobalRankingList();
        }
        else
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "FailedtosendScores");
        }

    }

    /// <summary>
    /// Handler for UpdateRankListGlobal; the list is expected in the first argument, and a null or
    /// differently typed argument leaves the current rows untouched.
    /// </summary>
    private void UpdateRankList(params object[] lists)
    {
        rankList = lists[0] as List<CharacterDataItem>;

        if (rankList == null)
        {
            return;
        }

        // Old rows are destroyed first so repeated replies do not stack rows.
        ClearItems();

        loading.SetActive(false);

        // count becomes the smaller of the list size and 3: a list of 5 gives 3 rows, a list of 2
        // gives 2.
        int count = 0;

        //排行榜人数不足三人
        if (rankList.Count >= 3)
        {
            count = 3;
        }
        else
        {
            count = rankList.Count;
        }

        for (int i = 0; i < count; i++)
        {
            // Each row is a clone of the template item, activated because the template itself may
            // be inactive.
            GameObject itemObj = GameObject.Instantiate(item);
            itemObj.SetActive(true);

            var ri = itemObj.GetComponent<RankingListItem>();
            ri.Initialize(rankList[i].nickName, rankList[i].score.ToString(), rankList[i].rank.ToString(), rankList[i].headIcon, rankList[i].ID);

            itemObj.transform.SetParent(content);

            uiItem.Add(itemObj);
        }
    }

    public void Button_share()
    {
        // Ignored while a camera fade is running.
        if (CameraFade.Instance.isFading)
        {
            return;
        }

        AudioManager.Instance.PlaySFX("button");
        ShareSDKController.Instance.ShareGame();
    }

    public override void Button_Exit()
    {
        // Ignored during a window transition; otherwise the screen change happens inside the fade
        // callback.
        if (UIManager.Instance.IsHaveWindowChanging())
        {
            return;
        }

        AudioManager.Instance.PlaySFX("button");

        CameraFade.Instance.FadeInToOut(0.6f, 0, 0.5f, delegate {

            UIManager.Instance.HideAllWindow();
            GameLogicManager.instance.backMainMenu();
            UIManager.Instance.OpenWindow<MainMenuWindow>();

        });
    }

    /// <summary>
    /// Destroys every spawned row and empties the list, which is what keeps uiItem.Count at zero
    /// for the next loading check.
    /// </summary>
    private void ClearItems()
    {
        for (int i = 0; i < uiItem.Count; i++)
        {
            GameObject.Destroy(uiItem[i]);
        }

        uiItem.Clear();
    }
}
