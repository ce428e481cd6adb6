/*
 * Reports a finished level's result (mission ID, stars, time) to the server. It passes the awarded
 * diamond count from a successful reply to an optional callback. The map-type overload picks the
 * message code for the level's map and forwards to the general sender.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameLevelSettlementNet : NetWorkSendReceiveBase
{    
    private CallBack<int> callback;

    public GameLevelSettlementNet ()
    {
    }
    

    public void SendLevelData (int mc, int missionID, int star, int timeCost, CallBack<int> callback = null)
    {
        this.callback = callback;
        Dictionary<string,object> message = new Dictionary<string, object>();
        message.Add("MC",mc);
        message.Add("missionID",missionID);
        message.Add("star",star);
        message.Add("timeCost",timeCost);
        SendMessage(message,false);
    }

    /// <summary>
    /// Only the two map types shown map to codes 20 and 46. Any other type sends nothing and does
    /// not store the callback.
    /// </summary>
    public void SendLevelData(LevelMapType type, LevelData levalData,CallBack<int> callback = null)
    {
        if (type == LevelMapType.TraditionalForest)
        {
            this.SendLevelData(20,levalData.levelID,levalData.getStarNum, levalData.useTime, callback);
        }
        else if (type == LevelMapType.HallowmasType)
        {
            this.SendLevelData(46,levalData.levelID,levalData.getStarNum, levalData.useTime, callback);
        }
    }

    protected override void ReceviceMessage(System.Collections.Generic.Dictionary<string, object> mes)
    {
        if(mes["Code"].ToString() == "0" && callback != null)
        {
            callback.Invoke(int.Parse(mes["awardDiamond"].ToString()));
        }
    }
}
