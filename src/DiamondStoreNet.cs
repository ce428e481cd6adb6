/*
 * Sends a diamond purchase request with the goods ID and the store receipt, then handles the
 * server's reply. On success it tells the caller true, shows a purchase hint with the diamond
 * count, and reads order, amount and currency from the saved receipt JSON for BAManager.OnPay. On
 * failure it tells the caller false. The receipt is kept in a field between the two calls because
 * the reply does not carry it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DiamondStoreNet : NetWorkSendReceiveBase {
    private CallBack<bool> callBack;

    private string receipt;

    public DiamondStoreNet ()
    {
    }
    

    public void BuyDiamond (string GoodsID, string receipt, CallBack<bool> callBack)
    {
        Dictionary<string,object> message = new Dictionary<string,object> ();
        message.Add ("MC", 42);
        message.Add ("goodsID", GoodsID);
        message.Add ("receiptdata", receipt);
        // Kept so the reply handler can read order details from the receipt once the server
        // answers.
        this.receipt = receipt;
        SendMessage (message, false);
        this.callBack = callBack;
    }

    protected override void ReceviceMessage (Dictionary<string, object> mes)
    {
        if (mes ["Code"].ToString () == "0") {
            callBack.Invoke (true);

            Debug.LogError ("成功购买钻石数为：" + mes ["Diamond"]);

            string n_buyedDiamond = mes["Diamond"].ToString();
            Buy_Success(n_buyedDiamond);

            // The as cast yields null when the receipt does not parse to a JSON object. In that
            // case the pay report is skipped, even though the caller has already been told true.
            Dictionary<string,object> receiptJson = GALMETOR.MiniJSON.Json.Deserialize(receipt) as Dictionary<string, object>;
            if (receiptJson != null)
            {
                string amount = receiptJson["amount"].ToString();
                string orderId = receiptJson["orderId"].ToString();
                string productId = receiptJson["productId"].ToString();
                string curryCode = string.Empty;
                // The currency code comes from the store goods table when the product is listed
                // there, and falls back to CNY otherwise.
                if (IABPayManager.goodInfoDic.ContainsKey(productId))
                {
                    curryCode = IABPayManager.goodInfoDic[productId].price_currency_code;
                }
                else
                {
                    curryCode = "CNY";
                }
                BAManager.OnPay(orderId, Application.platform.ToString(), amount, curryCode, n_buyedDiamond);
            }
        } else {
            callBack.Invoke (false);
        }
    }



    public void Buy_Success(string n_buyedDiamond)
    {
        Debug.Log("钻石购买成功！！  个数：" + n_buyedDiamond);  
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyDiamondSuccess", n_buyedDiamond);  
    }
}
