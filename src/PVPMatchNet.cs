/*
 * Drives the PVP match flow: start with a bet and skin, cancel, confirm, and submit the finished
 * match's run figures. Each request sets type so the shared reply handler knows what to do.
 * Replies to start, confirm and complete are forwarded raw to the stored callback, while a cancel
 * reply is dropped.
 */
using System.Collections.Generic;

public class PVPMatchNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// Start sets 0, cancel sets 1, confirm sets 2 and complete sets 3, each before sending.
    /// </summary>
    private int type = 0;
	public PVPMatchNet ()
	{
	}


    private CallBack<Dictionary<string, object>> m_callback = null;
    public void StartMatching(int bet, int SkinID, CallBack<Dictionary<string, object>> m_callback )
    {
        type = 0;
        Dictionary<string,object> message = new Dictionary<string, object>();
        message.Add("MC", 35);
        message.Add("bet", bet);
        message.Add("SkinID", SkinID);
        SendMessage(message,false);
        this.m_callback = m_callback;
    }

    
    /// <summary>
    /// The previous callback stays stored, but type 1 means the cancel reply reaches no callback.
    /// </summary>
    public void CancelMatching()
    {
        type = 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 36);
        SendMessage(message, false);
    }

    public void ConfirmMatching(bool isPlayAD, CallBack<Dictionary<string, object>> m_callback)
    {
        type = 2;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 37);
        message.Add("isPlayAD", isPlayAD);
        SendMessage(message, false);
        this.m_callback = m_callback;
        
    }

    public void PVPComplete(CallBack<Dictionary<string, object>> m_callback)
    {
        type = 3;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 38);
        // Run figures are read from GameRuntimeData at call time, so it must hold the finished
        // match before this is called.
        message.Add("timeCost", GameRuntimeData.TimeCost);
        message.Add("maxDistance", GameRuntimeData.MaxDistance);
        message.Add("highScore", GameRuntimeData.HighScore);
        message.Add("getCoinNum", GameRuntimeData.GetCoinNum);
        message.Add("getDiamondNum", GameRuntimeData.GetDiamondNum);
        SendMessage(message, false);
        this.m_callback = m_callback;
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (type == 0)
        {
            if (m_callback != null)
            {
                m_callback.Invoke(mes);
            }
        }
        else if (type == 2)
        {
            if (m_callback != null)
            {
                m_callback.Invoke(mes);
            }
        }
        else if (type == 3)
        {
            if (m_callback != null)
            {
                m_callback.Invoke(mes);
            }
        }
    }
}
