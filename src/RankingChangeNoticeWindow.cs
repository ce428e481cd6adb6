/*
 * Queues ranking-change notices and shows them one at a time in a short-lived window.
 * StartShowNotice filters and enqueues a notice, then opens the window only if none is showing.
 * Each opening dequeues one notice in Initialize and closes itself after showTime seconds. One
 * second after hiding, it reopens for the next queued notice, or clears the showing flag when the
 * queue is empty. The queue and the flag are static and shared by every instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class RankingChangeNoticeWindow : UIWindowBase {
    public Text contentText;

    public static bool windowShowing = false;

    static Queue<RankingChangeNoticeData> queueNotice = new Queue<RankingChangeNoticeData>();

    public float showTime = 1.8f;

    public static void StartShowNotice(RankingChangeNoticeData d) {

        // While a game is running, only notices flagged isBeatMe are kept; outside a game, every
        // notice is kept.
        if (GameLogicManager.instance.isStart) {
            if (d.isBeatMe) {
                queueNotice.Enqueue(d);
            }
        }
        else {
            queueNotice.Enqueue(d);
        }

        // windowShowing stays true through the whole chain of notices, so new notices only join
        // the queue.
        if (windowShowing) return;
        if (queueNotice.Count > 0) {
            RankingChangeNoticeWindow win = UIManager.Instance.GetUIWindowInCache<RankingChangeNoticeWindow>();
            if (win == null || win.isHide) {
                windowShowing = true;
                UIManager.Instance.OpenWindow<RankingChangeNoticeWindow>();
            }
        }
    }

    public override void Initialize() {

        // Exactly one notice is dequeued per opening; both paths that open the window check first
        // that the queue is not empty.
        var d = queueNotice.Dequeue();
        string txt = string.Empty ;

        // Beat-me notices get the "beatme" line on top in orange; all other notices are cyan.
        if (d.isBeatMe) {
            txt += UILangLocalManager.GetText("beatme");
            txt += System.Environment.NewLine;
            contentText.color = new Color(255 / 255f, 146 / 255f, 0 / 255f);
        }
        else {
            contentText.color = new Color(43 / 255f, 207 / 255f, 255 / 255f);
        }

        if (d.noticeType == 2) {
            // noticeType 2 is the level notice, with missionID shown plus one; any other type uses
            // the endless text.
            txt += UILangLocalManager.GetText("becomeLevelTopOne", new object[] { d.playerNickName, d.missionID + 1 });
        }
        else {
            txt += UILangLocalManager.GetText("becomeEndlessTopOne", new object[] { d.playerNickName });
        }
        contentText.text = txt;
    }

    protected override void OnShowWindowEnd() {
        SetTimeout.add(showTime, () => {
            Close();
        });
    }



    public void Close() {
        UIManager.Instance.HideWindow(this, () => {
            SetTimeout.add(1f, () => {
                if (queueNotice.Count > 0) {
                    UIManager.Instance.OpenWindow<RankingChangeNoticeWindow>();
                }
                else {
                    windowShowing = false;
                }
            });
        }, false);
    }

    /// <summary>
    /// Exit goes through Close so that the queue keeps advancing.
    /// </summary>
    public override void Button_Exit() {
        Close();
    }

    protected override void OnUpdate() {
        ShowInTop();
    }
}
