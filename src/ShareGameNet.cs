/*
 * Tells the server a share has finished and passes the awarded diamonds to the callback. A nonzero
 * Code passes -1, which keeps failure distinct from a zero award.
 */
using System.Collections.Generic;

public class ShareGameNet : NetWorkSendReceiveBase
{
    private CallBack<int> callback;

    public ShareGameNet ()
    {
    }

    public void ShareComplete( CallBack<int> callback)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 40);
        SendMessage(message, false);
        this.callback = callback;
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (mes["Code"].ToString() == "0")
        {
            int result = int.Parse(mes["AwardDiamond"].ToString());
            callback.Invoke(result);
        }
        else
        {
            callback.Invoke(-1);
        }
    }
}
