/*
 * Connects the game's diamond store to the external pay SDK. Init must run first: it loads the
 * DiamondStoreConfig list and hooks two static callbacks on IABPayManager. consumeProduct builds a
 * parameter dictionary and sends it as a pay call, taking the price from the store's goods info
 * when IABPayManager holds it and from the config otherwise. queryInventory sends a product query
 * whose kind is chosen by the operator id.
 */
using UnityEngine;
using System.Collections.Generic;
using AthenaSDKV4;
using GALMETOR;

public class SuperSDKPay
{  
    public static bool isPaying = false;  
    
    static List<DiamondStoreConfig> confList = null;
    /// <summary>
    /// 应用主类初始化后，调用初始化方法
    /// </summary>
    public static void Init()
    {
        Debug.Log("SuperSDKPay.Init");

        // The list is shared by every consumeProduct call and stays null until Init runs.
        confList = ConfigDataManager.GetConfig<DiamondStoreConfig>();//初始化配置

        // Each Init call adds another subscription, so calling it twice makes both handlers run
        // twice per event.
        IABPayManager.pay_Delegate += new CallBack<string>(consumeProduct);//回调购买接口，为了扣点      
        IABPayManager.getGoodsInfo_Delegate += new CallBack<string>(queryInventory);//展示道具接口，查询道具的详细信息
    }

    
    
    /// <summary>
    /// 购买道具，消耗验证
    /// </summary>
    /// <param name="sku"></param>
    public static void consumeProduct(string sku)
    {
        Debug.Log("购买消耗品 consumeProduct : " + sku);

        // The product id doubles as the config id.
        DiamondStoreConfig diamondStoreInfo = Utils.GetItemFromFieldValue<DiamondStoreConfig>(confList, "id", sku);
        
            
        Dictionary<string, object> temp = new Dictionary<string, object>();

        string GetOpid = AthenaData.KEY_OPID;
        Debug.Log("------GetOpid :" + GetOpid);

        // Only for this operator id is the product id sent in lower case, whereas queryInventory
        // lowercases it for every operator.
        if (GetOpid == "2329")
        {
            temp.Add("productId", sku.ToLower());
        }
        else
        {
            temp.Add("productId", sku);
        }



        if (IABPayManager.goodInfoDic.ContainsKey(sku))
        {
            GoodsInfo goods = IABPayManager.goodInfoDic[sku];

            float pointRate;
            int price;
            // The store price is used when it parses as a whole number. A price like "0.99" makes
            // int.Parse throw, and the catch falls back to the config cost. For example,
            // goodsNumber 600 and price 6 give a rate of 100 points per price unit.
            try
            {
                price = int.Parse(goods.price);
                pointRate = diamondStoreInfo.goodsNumber / price;
            }
            catch
            {
                price = (int)diamondStoreInfo.costNum;
                pointRate = diamondStoreInfo.goodsNumber / diamondStoreInfo.costNum;
            }

            temp.Add("price", price);
            temp.Add("productName", diamondStoreInfo.goodsName);
            // The description uses the store's raw price text, unlike the fallback branch, which
            // uses costNum.
            temp.Add("productDesc", "充值" + goods.price);

            temp.Add("pointRate", (int)pointRate);//游戏内的道具和real money 兑换
            temp.Add("pointName", "精灵石");
            temp.Add("orderTitle", "orderTitle");
           

            // Android gets one set of server fields, and every other platform gets the second set.
            if (Application.platform == RuntimePlatform.Android)
            {
                temp.Add("opSid", "71457");
                temp.Add("server_id", "1351310001");
                temp.Add("server_name", "谷歌服务器");
            }
            else
            {
                temp.Add("opSid", "60169");
                temp.Add("server_id", "1350310001");
                temp.Add("server_name", "ios正式服");
            }
        }
        else
        {
            // With no store info for this id, the price, description and rate all come from the
            // config.
            float pointRate = diamondStoreInfo.goodsNumber / diamondStoreInfo.costNum;

            temp.Add("price", (int)diamondStoreInfo.costNum);
            temp.Add("productName", diamondStoreInfo.goodsName);
            temp.Add("productDesc", "充值" + diamondStoreInfo.costNum);

            temp.Add("pointRate", (int)pointRate);//游戏内的道具和real money 兑换
            temp.Add("pointName", "精灵石");
            temp.Add("orderTitle", "orderTitle");


            if (Application.platform == RuntimePlatform.Android)
            {
                temp.Add("opSid", "71457");
                temp.Add("server_id", "1351310001");
                temp.Add("server_name", "谷歌服务器");
            }
            else
            {
                temp.Add("opSid", "60169");
                temp.Add("server_id", "1350310001");
                temp.Add("server_name", "ios正式服");
            }
        }

        temp.Add("isPermanent", "false");//true 非消耗品 false 消耗品

        // This sends the assembled parameters as the pay call, and the method itself returns
        // nothing about the outcome.
        AthenaSDK.getInstance().Invoke("platform", "pay", temp);

    }
    /// <summary>
    /// 查询物品,展示道具接口，查询道具的详细信息
    /// </summary>
    /// <param name="sku"></param>
    public static void queryInventory(string sku)
    {
        // The id is lowercased before branching, so both operator queries get a lower-case id.
        sku = sku.ToLower();
        string GetOpid = AthenaData.KEY_OPID;
        Debug.Log("------GetOpid :" + GetOpid);
        // Only two operator ids send a query, and the two differ only in otherFuncName. Any other
        // id makes this a no-op.
        if (GetOpid == "2329")
        {
            Debug.Log(" Google Opid");

            Dictionary<string, object> temp = new Dictionary<string, object>();

            temp.Add("otherFuncName", "getskus");
            temp.Add("otherFuncParams", sku);
            AthenaSDK.getInstance().Invoke("platform", "otherFunction", temp);
        }
        else if (GetOpid == "2330")
        {
            Debug.Log("App store opid");
            Dictionary<string, object> temp = new Dictionary<string, object>();
            temp.Add("otherFuncName", "get_currency_type");
            temp.Add("otherFuncParams", sku);
            AthenaSDK.getInstance().Invoke("platform", "otherFunction", temp);
        }
    }
}
