/*
 * Fetches the unlocked trail effects or buys one, and type tells the reply handler which request
 * is pending. The list reply becomes RecordData entries merged through
 * PlayerPartUnlockDataController under TrailEffect. A buy reply tells the stored callback whether
 * Code was 0.
 */
using System.Collections.Generic;
/// <summary>
/// 解锁尾迹消息交互
/// </summary>
public class TrailChangeNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// 0 : 请求已经解锁的尾迹
    /// 1 : 请求购买尾迹
    /// </summary>
    private int type = 0;

    private CallBack<bool> unLockCallback;


    /// <summary>
    /// Requests the unlocked trail list with code 32 and sets type to 0.
    /// </summary>
    public void GetUnlockRoleInfo()
    {
        type = 0;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 32);
        SendMessage(message, false);
    }

    public void UnlockTrailAction(int id, int cost, int currencyType, CallBack<bool> unLockCallback = null)
    {
        type = 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 33);
        message.Add("trailID", id);
        message.Add("cost", cost);
        message.Add("currencyType", currencyType);    
        SendMessage(message, false);
        // Only currency type 2 goes to BAManager.UseMoney. It is reported right after sending,
        // whether or not the buy succeeds.
        if (currencyType == 2)
        {
            BAManager.UseMoney(cost);
        }
        this.unLockCallback = unLockCallback;

    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (type == 0)
        {
            List<object> arr = mes["trailData"] as List<object>;
            List<RecordData> datas = new List<RecordData>();
            for (int i = 0; i < arr.Count; i++)
            {
                Dictionary<string, object> json = arr[i] as Dictionary<string, object>;
                int id = int.Parse(json["trailID"].ToString());
                RecordData data = new RecordData();
                data.id = id;
                datas.Add(data);
            }
            // An empty list skips the merge.
            if (datas.Count > 0)
            {
                Singleton<PlayerPartUnlockDataController>.Instance.MergeDataAndSend(PlayerPartType.TrailEffect, datas);
            }
        }
        else
        {
            bool enableToBuy = false;
            if (mes["Code"].ToString() == "0")
            {
                enableToBuy = true;
            }
            if (unLockCallback != null)
            {
                unLockCallback.Invoke(enableToBuy);
            }
        }
    }


}
