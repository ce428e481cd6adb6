/*
 * Buys an amount of stamina for a cost and tells the callback true when Code is 0 and false
 * otherwise. The callback must be non-null, because both branches invoke it without a check.
 */
using System.Collections.Generic;

public class StaminaChangeNet : NetWorkSendReceiveBase
{
    private CallBack<bool> callBack;
	public StaminaChangeNet ()
	{
	}



    public void BuyStamina(int StaminaNumber,int cost,  CallBack<bool> callBack)
    {
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 41);
        message.Add("StaminaNumber" , StaminaNumber);
        message.Add(  "cost" , cost);
        SendMessage(message, false);
        this.callBack = callBack;
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (mes["Code"].ToString() == "0")
        {
            callBack.Invoke(true);
        }
        else
        {
            callBack.Invoke(false);
        }
    }
}
