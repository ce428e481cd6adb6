/*
 * Listens for pushed messages registered under code 48 about ranking changes and turns each one
 * into a RankingChangeNoticeData for RankingChangeNoticeWindow. Notices caused by the local player
 * are dropped, and isBeatMe is set when the local player was the one displaced. noticeType 1 reads
 * rank and score; any other type reads the mission fields.
 */
using System.Collections.Generic;

public class RankingChangeNoticeReceiveNet : NetWorkReceiveBase
{
    public RankingChangeNoticeReceiveNet()
    {
        Register("48");
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        RankingChangeNoticeData rankingChangeNoticeData = new RankingChangeNoticeData();
        rankingChangeNoticeData.noticeType = int.Parse(mes["noticeType"].ToString());
        
        // A missing nickname is only logged, and the notice still shows with the default empty
        // name.
        if (mes.ContainsKey("playerNickName"))
        {
            rankingChangeNoticeData.playerNickName = mes["playerNickName"].ToString();
        }
        else
        {
            UnityEngine.Debug.Log("发送错误，不存在 playerNickName key，Json：" + GALMETOR.MiniJSON.Json.Serialize(mes));
        }
        
        rankingChangeNoticeData.ID = mes["ID"].ToString();

        //不发送给自己

        if (rankingChangeNoticeData.ID == UserData.ID)
        {
            return;
        }

        // Without OldPlayerID, isBeatMe keeps its false default.
        if (mes.ContainsKey("OldPlayerID"))
        {
            rankingChangeNoticeData.isBeatMe = mes["OldPlayerID"].ToString() == UserData.ID;
        }
        

        // Type 1 needs rank and Score, and other types need missionType, missionID and time. A
        // missing key makes the indexer throw.
        if (rankingChangeNoticeData.noticeType == 1)
        {
            rankingChangeNoticeData.rank = int.Parse(mes["rank"].ToString());
            rankingChangeNoticeData.Score = int.Parse(mes["Score"].ToString());
        }
        else
        {
            rankingChangeNoticeData.missionType = int.Parse(mes["missionType"].ToString());
            rankingChangeNoticeData.missionID = int.Parse(mes["missionID"].ToString());
            rankingChangeNoticeData.time = int.Parse(mes["time"].ToString());
        }

        RankingChangeNoticeWindow.StartShowNotice(rankingChangeNoticeData);
    }
}


/// <summary>
/// Fields that a notice type does not fill keep their defaults of zero or empty.
/// </summary>
public class RankingChangeNoticeData
{
    /// <summary>
    /// 通知的类型 1 = 排行榜，2 =关卡排行榜
    /// </summary>
    public int noticeType;

    /// <summary>
    /// 产生排行榜变更的玩家Id
    /// </summary>
    public string ID;

    /// <summary>
    /// 排名
    /// </summary>
    public int rank;

    /// <summary>
    /// 分数
    /// </summary>
    public int Score;

    /// <summary>
    /// 关卡类型
    /// </summary>
    public int missionType;

    /// <summary>
    /// 关卡 id
    /// </summary>
    public int missionID;

    /// <summary>
    /// 用时
    /// </summary>
    public int time;

    /// <summary>
    /// 挑战者名称
    /// </summary>
    public string playerNickName = string.Empty;

    /// <summary>
    /// 是本玩家挑战的吗
    /// </summary>
    public bool isBeatMe = false;

}
