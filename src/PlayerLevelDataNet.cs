/*
 * Requests level progress for the TraditionalForest or HallowmasType map, the best player on one
 * level, or a level unlock. A progress reply is converted to LevelData and merged with the local
 * list for the remembered map. Each passed level in the merged result is re-sent through
 * GameLevelSettlementNet, and then UpdatePlayerLevelData is raised. A best-player reply fills
 * UserData.playerLevelData.LevelHighScorePlayer, and an unlock reply (type 2) gets no handling
 * here.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerLevelDataNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// Progress sets 0, best player sets 1 and unlock sets 2, each before sending.
    /// </summary>
    private int type = 0;
    /// <summary>
    /// Remembers which map a progress request was for, because the reply is merged and re-sent
    /// under that map.
    /// </summary>
    private LevelMapType mapType;


    /// <summary>
    /// Copied onto the best-player record, since that record is built without a level ID from the
    /// reply.
    /// </summary>
    private int LevelID;
    public void GetPlayerLevelData()
    {
        type = 0;
        mapType = LevelMapType.TraditionalForest;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 21);
        SendMessage(message, false);
    }

    //收获季获取关卡龙使用
    public void GetPlayerHallowmasLevelData()
    {
        type = 0;
        mapType = LevelMapType.HallowmasType;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 47);
        SendMessage(message, false);
    }

    public void GetPlayerLevelTopOwnerData(int LevelID)
    {
        type = 1;
        this.LevelID = LevelID;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 22);
        message.Add("missionID", LevelID);
        SendMessage(message, false);
    }


    public void PlayerUnlockLevel(int LevelID,int costDiamond)
    {
        type = 2;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 23);
        message.Add("missionID", LevelID);
        message.Add("costDiamond", costDiamond);
        SendMessage(message, false);
    }





    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (type == 0)
        {
            List<LevelData> datas = new List<LevelData>();
            List<object> arr = mes["missionData"] as List<object>;
            //获取到关卡数据
            for (int i = 0; i < arr.Count; i++)
            {
                Dictionary<string, object> json = arr[i] as Dictionary<string, object>;
                LevelData data = new LevelData();
                data.levelID = int.Parse(json["missionID"].ToString());
                // Every level the server returns is marked unlocked.
                data.isLock = false;
                data.isPass = bool.Parse(json["isPass"].ToString());
                data.getStarNum = int.Parse(json["star"].ToString());
                data.useTime = int.Parse(json["timeCost"].ToString());
                datas.Add(data);
            }
            //用获取到的数据检查本地有没有更新改数据
            var tempList = UserData.playerLevelData.MixLevelDatas(UserData.playerLevelData.playerlevelMes[mapType], datas);

            // Passed levels are re-submitted with no callback, so the GameLevelSettlementNet
            // replies award nothing visible here.
            for (int i = 0; i < tempList.Count ; i++)
			{
			    //还要提交一次以防数据不一致
                if (tempList[i].isPass)
                {
                    GameLevelSettlementNet net = GALMETOR.NetworkManager.Instance.GetMessageController<GameLevelSettlementNet>();
                    net.SendLevelData(this.mapType, tempList[i]);
                }
			}
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerLevelData);
        }
        else if (type == 1)
        {
            // 获取龙冠玩家数据
            object resObj = null;
            bool resBool = mes.TryGetValue("highScorePlayer", out resObj);
            // A reply without highScorePlayer clears the stored record rather than keeping the
            // previous level's.
            if (!resBool) {
                UserData.playerLevelData.LevelHighScorePlayer = null;
                return;
            }
            Dictionary<string, object> json = resObj as Dictionary<string,object>;
            LevelHighScorePlayer data = new LevelHighScorePlayer();
            data.id = json["ID"].ToString();
            data.nickName = json["nickName"].ToString();
            data.headIcon = json["headIcon"].ToString();
            data.timeCost = int.Parse(json["timeCost"].ToString());
            data.levelID = LevelID;
            UserData.playerLevelData.LevelHighScorePlayer = data;
        }
    }

    
}
