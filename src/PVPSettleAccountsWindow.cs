/*
 * Shows the result screen at the end of a PVP match. It starts with both player rows and both
 * result texts hidden, opens a waiting dialog, and asks the PVP network controller for the match
 * outcome. When the reply arrives, it fills in both rows and the verdict, then hides the dialog.
 * Message reads two player entries from the reply's "PVPInfo" list and compares their high scores
 * only when both entries have one; otherwise it shows a waiting-for-settlement text. Exiting fades
 * back to the main menu in endless mode, calls PVPComplete again with an empty handler, and
 * reopens the match window.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class PVPSettleAccountsWindow : UIWindowBase {

    public PVPSettleAccountsItem item0;
    public PVPSettleAccountsItem item1;

    public Text Text_content;
    public Text Text_explain;
    /// <summary>
    /// Everything starts hidden so nothing shows until the reply arrives. The completion request is
    /// sent only from inside the waiting dialog's open callback, so it goes out once that dialog
    /// has opened.
    /// </summary>
    public override void Initialize() {
        Text_content.gameObject.SetActive(false);

        Text_explain.gameObject.SetActive(false);

        item0.gameObject.SetActive(false);
        item1.gameObject.SetActive(false);
        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>((win) => {
            (win as ShowWaringDialogWindow).Initialize(string.Empty, false);
            var netControllerPVP = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
            netControllerPVP.PVPComplete(delegate (Dictionary<string, object> mes) {
                item0.gameObject.SetActive(true);
                item1.gameObject.SetActive(true);
                Message(mes);
                UIManager.Instance.HideWindow("ShowWaringDialogWindow", null);
            });
            // In test mode, the match is finished locally with the runtime high score, right after
            // the completion handler is registered.
            if (UserData.TestModel) {
                PVPTestModel.FinishPvP(GameRuntimeData.HighScore);
            }
        });
        SDKManager.Instance.LogEvent("pvp_end", string.Empty);

        ADRewardService.PlayInterstitialADInPVP();
    }
    public void Message(Dictionary<string, object> mes) {
        // Entry 0 of the list fills item0 and entry 1 fills item1, so the reply must hold at least
        // two entries.
        List<object> info = mes["PVPInfo"] as List<object>;
        Dictionary<string, object> dict = info[0] as Dictionary<string, object>;
        // An entry without "highScore" counts as still running. Score and diamond stay at -1 when
        // their keys are missing, and that -1 is passed on to the row.
        var state = PVPResultState.draw;
        var isResult = dict.ContainsKey("highScore");
        int score = -1;
        int diamond = -1;
        if (dict.ContainsKey("AwardDiamond")) diamond = int.Parse(dict["AwardDiamond"].ToString());
        if (isResult) score = int.Parse(dict["highScore"].ToString());
        else state = PVPResultState.running;

        Dictionary<string, object> dict1 = info[1] as Dictionary<string, object>;
        var state1 = PVPResultState.draw;
        var isResult1 = dict1.ContainsKey("highScore");
        int score1 = -1;
        int diamond1 = -1;
        if (dict1.ContainsKey("AwardDiamond")) diamond1 = int.Parse(dict1["AwardDiamond"].ToString());
        if (isResult1) score1 = int.Parse(dict1["highScore"].ToString());
        else state1 = PVPResultState.running;

        Debug.Log("------score:" + score + "---------score1:" + score1);
        Debug.Log("0 ===" + state.ToString() + " =====" + state1.ToString());
        // A verdict is shown only when both entries have a score. Example: with scores 120 and 90
        // and entry 0's ID equal to the local user, the text is "YOU WIN" and the states become
        // win and lose. The same scores read "YOU LOSE" when entry 1 is the local user. Equal
        // scores leave both states at draw.
        if (state != PVPResultState.running && state1 != PVPResultState.running) {
            Debug.Log("1 ===" + state.ToString() + " =====" + state1.ToString());

            Text_content.gameObject.SetActive(true);
            Text_explain.gameObject.SetActive(false);
            if (score == score1) {
                Text_content.text = "PLAY EVEN";
            }
            else if (score > score1) {
                if (dict["ID"].ToString() == UserData.ID) {
                    Text_content.text = "YOU WIN";
                }
                else {
                    Text_content.text = "YOU LOSE";
                }
                state = PVPResultState.win;
                state1 = PVPResultState.lose;
            }
            else {
                // This branch covers score below score1, so entry 0 is the loser here.
                if (dict["ID"].ToString() == UserData.ID) {
                    Text_content.text = "YOU LOSE";
                }
                else {
                    Text_content.text = "YOU WIN";
                }
                state = PVPResultState.lose;
                state1 = PVPResultState.win;
            }
        }
        else {
            Debug.Log("2 ===" + state.ToString() + " =====" + state1.ToString());
            Text_explain.text = UILangLocalManager.GetText("waitSettlement");
            Text_explain.gameObject.SetActive(true);
            Text_content.gameObject.SetActive(false);
        }
        Debug.Log("3 ===" + state.ToString() + " =====" + state1.ToString());

        // Rows are filled even while results are pending; an unfinished side shows the running
        // state and score -1.
        item0.Initialize(dict["nickName"].ToString(), score, int.Parse(dict["SkinID"].ToString()), diamond, state);
        item1.Initialize(dict1["nickName"].ToString(), score1, int.Parse(dict1["SkinID"].ToString()), diamond1, state1);
        // 请求players 信息, 刷新角色外形
        LoginMessageNet messageController = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        // After the rows are set, player info is fetched again and UpdatePlayerInfo is dispatched
        // so that appearances refresh.
        messageController.GetPlayerInfo(() => {
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        });
    }
    public override void Button_Exit() {
        UIManager.Instance.HideWindow(this, () => {
            // The switch to the main menu runs only after the window has hidden and the camera
            // fade has finished. The game mode is set to endless before backMainMenu is called.
            CameraFade.Instance.FadeInToOut(0.6f, 0, 0.5f, () => {
                GameLogicManager.instance.GamePlay();
                GameLogicManager.instance.currentGameModel = GameModel.endlessModel;
                GameLogicManager.instance.backMainMenu();
                var netControllerPVP = NetworkManager.Instance.GetMessageController<PVPMatchNet>();
                netControllerPVP.PVPComplete((mse) => { });
                UIManager.Instance.OpenWindow<PVPMatchWindow>();

            });

        }, false);
    }
}
