/*
 * Fetches the unlocked head icons, unlocks one for a cost, or selects one to use, and type records
 * which request is pending. The list reply is turned into RecordData entries and merged through
 * PlayerPartUnlockDataController. Any other reply tells the stored callback whether Code was 0.
 */
using System.Collections.Generic;

/// <summary>
/// 解锁头像消息交互
/// </summary>
public class PlayerHeadIconNet : NetWorkSendReceiveBase
{
    /// <summary>
    /// Fetch sets 0, unlock sets 1 and use sets 3. The reply handler only separates 0 from the
    /// rest.
    /// </summary>
    private int type = 0;
    private CallBack<bool> unLockCallback;

    public void GetUnlockHeadIcon()
    {
        type = 0;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 30);
        SendMessage(message, false);
    }

    public void UnlockHeadIconAction(int headIconID, int cost, int currencyType, CallBack<bool> unLockCallback = null)
    {
        type = 1;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 31);
        message.Add("headIconID", headIconID);
        message.Add("cost", cost);
        message.Add("currencyType", currencyType);
        SendMessage(message, false);
        this.unLockCallback = unLockCallback;

    }

    public void UseHeadIcon(int headIconID,CallBack<bool> unLockCallback = null)
    {
        type = 3;
        Dictionary<string, object> message = new Dictionary<string, object>();
        message.Add("MC", 34);
        message.Add("headIconID", headIconID);
        SendMessage(message, false);
        this.unLockCallback = unLockCallback;
    }

    protected override void ReceviceMessage(Dictionary<string, object> mes)
    {
        if (type == 0)
        {
            // An empty list skips the merge, so a reply with no icons leaves local unlock data
            // untouched.
            List<object> arr = mes["headIcon"] as List<object>;
            List<RecordData> datas = new List<RecordData>();
            for (int i = 0; i < arr.Count; i++)
            {
                Dictionary<string, object> json = arr[i] as Dictionary<string, object>;
                RecordData data = new RecordData();
                data.id = int.Parse(json["headIconID"].ToString());
                datas.Add(data);
            }
            if (datas.Count > 0)
            {
                Singleton<PlayerPartUnlockDataController>.Instance.MergeDataAndSend(PlayerPartType.HeadIcon, datas);
            }
        }
        else
        {
            // Unlock and use share the callback field and this branch, so both report true only
            // when Code is 0.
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
