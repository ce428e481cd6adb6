// Stand-in for IABPayManager, the in-app billing wrapper of the payment plugin. No store is
// present, so nothing is ever paid: Pay answers unpaid, and product info comes only if an SDK
// callback reports it.
using System.Collections.Generic;
using UnityEngine;

public static class IABPayManager
{
    public static CallBack<string> pay_Delegate;
    public static CallBack<string> getGoodsInfo_Delegate;
    public static CallBack<string, string> payInfoBack_Delegate;
    public static CallBack<string> cancelPayCallBack_Delegate;
    public static Dictionary<string, GoodsInfo> goodInfoDic = new Dictionary<string, GoodsInfo>();
    static Dictionary<string, CallBack<string, string>> goodsInfoCallBacks = new Dictionary<string, CallBack<string, string>>();

    public static void Init()
    {
        Debug.Log("IABPayManager.Init: no store");
    }

    public static void Pay(string productId)
    {
        Debug.Log("IABPayManager.Pay " + productId + ": no store, unpaid");
        if (payInfoBack_Delegate != null)
        {
            payInfoBack_Delegate(string.Empty, string.Empty);
        }
    }

    public static void GetGoodsInfo(string productId, CallBack<string, string> callBack)
    {
        goodsInfoCallBacks[productId] = callBack;
        if (getGoodsInfo_Delegate != null)
        {
            getGoodsInfo_Delegate(productId);
        }
    }

    public static void RecevieGoodInfo(string productId, string price)
    {
        if (goodInfoDic.ContainsKey(productId))
        {
            goodInfoDic[productId].price = price;
        }
        if (goodsInfoCallBacks.ContainsKey(productId))
        {
            goodsInfoCallBacks[productId](productId, price);
        }
    }
}
