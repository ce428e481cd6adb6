/*
 * Listens for pushed messages registered under code 38 and settles a PVP match. When the cached
 * settlement window is visible and Code is 0, the window receives the whole message. Otherwise a
 * nonzero Code is logged and the method returns, or the local player's entry in PVPInfo chooses a
 * win, lose or draw hint. Every path except that early return then requests fresh player info.
 */
using System.Collections.Generic;

public class PVPSettleAccountsRecevieNet : NetWorkReceiveBase
{
	public PVPSettleAccountsRecevieNet ()
	{
        Register("38");
        UnityEngine.Debug.Log("Cons PVPSettleAccountsRecevieNet");
	}

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        PVPSettleAccountsWindow win = UIManager.Instance.GetUIWindowInCache<PVPSettleAccountsWindow>();
        UnityEngine.Debug.Log("PVPSettleAccountsRecevieNet");
        if (win && !win.isHide && mes["Code"].ToString() == "0")
        {
            UnityEngine.Debug.Log("PVPSettleAccountsRecevieNet --->win.isHide :" + win.isHide);
            win.Message(mes);
        }
        else
        {


            if (mes["Code"].ToString() != "0")
            {
                UnityEngine.Debug.LogError("MC:" + mes["MC"].ToString() + "  错误消息：" + mes["Code"].ToString());

                return;
            }

            List<object> arr = mes["PVPInfo"] as List<object>;
            for (int i = 0; i < arr.Count; i++)
            {
                Dictionary<string, object> json = arr[i] as Dictionary<string, object>;
                if (json["ID"].ToString() == UserData.ID)
                {
                    int diamond = int.Parse(json["AwardDiamond"].ToString());
                    // A positive AwardDiamond is a win: the win hint shows at once and the diamond
                    // hint follows 1.2 seconds later. A negative value is a loss and zero is a
                    // draw.
                    if (diamond > 0)
                    {
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "gameWin");

                        SetTimeout.add(1.2f, () =>
                        {
                            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "awardDiamond", diamond);
                        });

                    }
                    else if (diamond < 0)
                    {
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "gamLose");

                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "gamDraw");
                    }
                }
            }
        }

        // 发送 玩家信息请求
        LoginMessageNet n_net = GALMETOR.NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        // LoginMessageNet runs this callback just before raising UpdatePlayerInfo itself, so the
        // event fires twice for this reply.
        n_net.GetPlayerInfo(() =>
            {
                GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
            });
    }
}
