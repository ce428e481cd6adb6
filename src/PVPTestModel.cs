/*
 * Fakes a PvP match locally against a randomly generated opponent instead of a real one.
 * StartMatch stores the bet, builds the AI, and after 10 seconds queues a match message into
 * NetworkManager. CanelMatch stops that pending timer, and ConfirmMatch queues a confirm message.
 * FinishPvP settles diamonds from the stored bet and the AI's score, then queues the result.
 * StartMatch must run before FinishPvP, which reads AI without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using GALMETOR;

public class PVPTestModel
{
    public static int s_betNumber;
    /// <summary>
    /// Holds the timer only of the latest StartMatch, so a second call replaces the reference that
    /// CanelMatch can stop.
    /// </summary>
    private static TimerRunStript s_timer;

    public static PVPAI AI = null;

    public static void StartMatch(int l_betNumber)
    {
        s_betNumber = l_betNumber;
        AI = getAI();

        Dictionary<string, object> l_dic = new Dictionary<string, object>();
        Dictionary<string, object> l_aiDic = new Dictionary<string, object>();
        l_aiDic.Add("ID", AI.ID);
        l_aiDic.Add("nickName", AI.nickName);
        l_aiDic.Add("headIcon", AI.headIcon);
        l_aiDic.Add("SkinID", AI.skinID);
      
        List<object> l_list = new List<object>();
        l_list.Add(l_aiDic);

        l_dic.Add("MC", (int)MessageEvent.PVPMATCH);
        l_dic.Add("Code", 0);
        l_dic.Add("matchData", l_list);
     
        Debug.Log("SetCallOnceTimer");
        // l_dic is captured by the lambda, so the message is built now but only delivered when the
        // timer fires.
        s_timer = TimerCallBackUtility.SetCallOnceTimer(10.0f, () =>
        {
            NetworkManager.Instance.AddMessage(l_dic);
        });
    }

    public static void CanelMatch()
    {
        if (s_timer != null)
        {
            s_timer.StopTimer();
        }
    }

    public static void ConfirmMatch()
    {
        Dictionary<string, object> l_dic = new Dictionary<string, object>();
        l_dic.Add("MC", (int)MessageEvent.PVPMATCHSURE);

        NetworkManager.Instance.AddMessage(l_dic);
    }

    public static void FinishPvP(int highScore)
    {
        Dictionary<string, object> l_dic = new Dictionary<string, object>();
        Dictionary<string, object> l_aiDic = new Dictionary<string, object>();
        Dictionary<string, object> l_userDic = new Dictionary<string, object>();

        l_aiDic.Add("ID", AI.ID);
        l_aiDic.Add("nickName", AI.nickName);
        l_aiDic.Add("headIcon", AI.headIcon);
        l_aiDic.Add("SkinID", AI.skinID);
        l_aiDic.Add("highScore", AI.hightScore);
        if (highScore > AI.hightScore)
        {
            l_aiDic.Add("AwardDiamond", -1 * s_betNumber);
        }
        else
        {
            // The winner gets twice the bet minus ten percent, truncated to int; bet 100 gives
            // 180, bet 3 gives (int)5.4 = 5.
            l_aiDic.Add("AwardDiamond",(int)(2 * s_betNumber * 0.9f));
        }

        l_userDic.Add("ID", UserData.ID);
        l_userDic.Add("nickName", UserData.nickName);
        l_userDic.Add("headIcon", UserData.headIcon);
        l_userDic.Add("highScore", highScore);
        l_userDic.Add("SkinID", UserData.characterID);
        var l_diamond = 0;
        // The loser forfeits the bet; bet 100 gives -100.
        if (highScore < AI.hightScore)
        {
            l_diamond = -1 * s_betNumber;
            l_userDic.Add("AwardDiamond", l_diamond);
        }
        else
        {
            l_diamond = (int)(2 * s_betNumber * 0.9f);
            l_userDic.Add("AwardDiamond", l_diamond);
        }
        
        // The local balance changes before the message is queued, and listeners are told to
        // refresh.
        UserData.DiamondNumber += l_diamond;
        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);

        List<object> l_list = new List<object>();
        l_list.Add(l_aiDic);//player 2
        l_list.Add(l_userDic);//player 1

        l_dic.Add("MC", (int)MessageEvent.PVPFINISH);
        l_dic.Add("Code", 0);
        l_dic.Add("PVPInfo", l_list);

        NetworkManager.Instance.AddMessage(l_dic);
    }

    public static PVPAI getAI()
    {
        // Random.Range with ints excludes the maximum, so nicknames end in 10000–19999, icon and
        // skin are 0–4, and scores are 1000–49999.
        var l_aiInfo = new PVPAI()
        {
            nickName = "tourist "+UnityEngine.Random.Range(10000,20000),
            headIcon = UnityEngine.Random.Range(0,5).ToString(),
            skinID = UnityEngine.Random.Range(0,5).ToString(),
            hightScore = UnityEngine.Random.Range(1000,50000),
        };

        return l_aiInfo;
    }
}

public class PVPAI
{
    public string nickName = string.Empty;
    public string ID = "AI";
    public string headIcon = string.Empty;
    public string skinID = string.Empty;
    public int hightScore;
}
