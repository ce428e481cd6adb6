/*
 * Sends a revive request with its cost and runs the stored callback only when the reply's Code is
 * 0. A failed reply gives the caller no signal.
 */
using System.Collections.Generic;

public class ResurgenceNet : NetWorkSendReceiveBase
{
    private CallBack callback;
    public ResurgenceNet ()
    {
    }
    

    public void SendResurgenceMessage(int cost,CallBack callback)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC",17);
        message.Add("cost",cost);
        this.callback = callback;
        SendMessage(message, false);
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        base.ReceviceMessage(mes);
        if (mes["Code"].ToString()== "0" && callback != null)
        {
            callback.Invoke();
        }

    }
}
