// Stand-in for IABPayManager, the in-app billing wrapper of the payment plugin. No store is
// present, so nothing is ever paid; it only keeps the product info the SDK callbacks report.
using System.Collections.Generic;

public static class IABPayManager
{
    public static CallBack<string> pay_Delegate;
    public static CallBack<string> getGoodsInfo_Delegate;
    public static Dictionary<string, GoodsInfo> goodInfoDic = new Dictionary<string, GoodsInfo>();

    public static void RecevieGoodInfo(string productId, string price)
    {
        if (goodInfoDic.ContainsKey(productId))
        {
            goodInfoDic[productId].price = price;
        }
    }
}
