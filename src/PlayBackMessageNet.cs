/*
 * Uploads a replay record under code 18 and requests a stored replay for a player ID and game mode
 * under code 19. After the base handler runs, every reply is forwarded to the last callback given.
 */
#define Record4CS

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 回放记录的发送和接收
/// </summary>
public class PlayBackMessageNet : NetWorkSendReceiveBase
{
    private CallBack<Dictionary<string, object>> callback = null;
    
    public void SendPlayBackMesToServer(Dictionary<string, object> mes)
    {
        // Adds the code into the caller's dictionary, so that dictionary must not already hold MC.
        mes.Add("MC", 18);
        SendMessage(mes,false);
    }

    
    public void GetPlayBackMessage(string id,int gameModel,CallBack<Dictionary<string, object>> callback)
    {
        this.callback = callback;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 19);
        message.Add("ID", id);
        message.Add("gameModel",gameModel);
        SendMessage(message, false);
    }


    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        base.ReceviceMessage(mes);
        if (callback != null)
        {
            callback.Invoke(mes);
        }
    }
}
