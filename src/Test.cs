/*
 * A Unity component that, at start, logs the local time and runs a fixed receipt string through a
 * parser that looks up the product's currency. Two private string callbacks parse JSON results
 * with LitJson. The login callback decodes a ticket into a user id, stores it in Athena_Variable,
 * and passes platform, id and nickname to SDKLoginController. The product callback caches the
 * first product's price and currency in IABPayManager.goodInfoDic and forwards the price. The
 * receipt parser reads that same cache, so it finds a currency only after a product callback has
 * filled it.
 */
using UnityEngine;

using UnityEngine.UI;
using System;
using System.Collections.Generic;
using GALMETOR.MiniJSON;

public class Test : MonoBehaviour {




	// Use this for initialization
	void Start () {

        // The "hh" format gives a 12-hour hour with no AM/PM marker, so 13:05 logs as 01:05.
        string time = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
        Debug.Log(time);

        TextAsset bindata = Resources.Load("tt") as TextAsset;


        Testtt("{\"amount\":\"6\",\"orderId\":\"US_VIL1VDQK3UM0VY0AO\",\"productId\":\"D00020\"}");
    }

    // Update is called once per frame
    void Update () {
	
	}


    private void OnLogin(string result)
    {
        Debug.Log("---------------Athena loginCallBack ---------------------");

        LitJson.JsonData json = LitJson.JsonMapper.ToObject(result);
        // Only code 1 leads to further work; any other code just leaves the header log.
        int code = (int)json["code"];
        string message = json["msg"].ToString();
        string osdk_data = json["data"].ToJson();

        if (code == 1)
        {
            Debug.Log("Athena SDK  登录成功");

            // Serializing and re-parsing the data node gives a separate JsonData tree to read the
            // ticket from.
            LitJson.JsonData json_data = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(json["data"]));
            // A data section with no ticket gives null here instead of throwing out of the callback.
            string osdk_ticket = json_data.ContainsKey("osdk_ticket") && json_data["osdk_ticket"] != null ? json_data["osdk_ticket"].ToString() : null;

  

            if (osdk_ticket != null)
            {
                // The ticket is Base64 text whose decoded JSON carries osdk_user_id. That id is
                // kept globally and reused below as the ID and the fallback nickname.
                string val = StringUtil.Base64ToCommonString(json_data["osdk_ticket"].ToString());
                Athena_Variable.user_id = LitJson.JsonMapper.ToObject(val)["osdk_user_id"].ToString();
            }
            try
            {
                Dictionary<string, object> user = new Dictionary<string, object>() { };
                // MiniJSON reparses the same data section and expects nested "userinfo" and "data"
                // objects. A missing key throws and is caught below.
                var test = Json.Deserialize(osdk_data) as Dictionary<string, object>;
                var userinfo = test["userinfo"] as Dictionary<string, object>;
                user.Add("platform", Application.platform.ToString());
                Dictionary<string, object> userossdkuid = test["data"] as Dictionary<string, object>;
                    user.Add("ID", Athena_Variable.user_id);
                    // If the inner data lacks a name, the nickname falls back to the user id.
                    if (userossdkuid != null && userossdkuid.ContainsKey("name"))
                    {
                        user.Add("nickName", userossdkuid["name"]);
                    }
                    else
                    {
                        user.Add("nickName", Athena_Variable.user_id);
                    }
                    
                
                SDKLoginController.LoginInfoCallBack(user);



            }
            catch (Exception e)
            {
                // On any parse failure the user record is never sent to SDKLoginController.
                Debug.LogError("解析失败：" + e);
            }

        }
    }


    private void OnCallSpecial(string result)
    {
        Debug.Log("---------------Athena callSpecialCallBack ---------------------");
        Debug.Log("result: " + result);
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(result);
        int code = (int)json["code"];
        String str = AthenaData.KEY_OPID;
        Debug.Log("------GetOpid :" + str);
        if (code == 1)
        {
            LitJson.JsonData json_data = LitJson.JsonMapper.ToObject(LitJson.JsonMapper.ToJson(json["data"]));
            string functionName = json_data["otherFuncName"].ToString();
            try
            {
                string parameters = json_data["parameters"].ToString();
                Debug.Log("msg:" + parameters);
                LitJson.JsonData data = LitJson.JsonMapper.ToObject(parameters);
                // Only the first element of the parameters array is read.
                LitJson.JsonData good = data[0];

                // Upper-casing makes the cache key case-insensitive, so "d00020" and "D00020"
                // share one entry.
                string  productId = good["productId"].ToString().ToUpper();
                string price = good["price"].ToString();
                Debug.Log("productId :" + productId + "  price : " + price);

                // The first entry for a product wins, so later callbacks leave its cached price
                // unchanged. RecevieGoodInfo still receives the new price.
                if (!IABPayManager.goodInfoDic.ContainsKey(productId))
                {
                    GoodsInfo goodInfo = new GoodsInfo();
                    goodInfo.productId = productId;
                    goodInfo.price = price;
                    goodInfo.price_currency_code= good["price_currency_code"].ToString();
                    IABPayManager.goodInfoDic.Add(productId, goodInfo);
                }
         
                IABPayManager.RecevieGoodInfo(productId, price);



            }
            catch (Exception e)
            {
                Debug.LogError("商品信息解析失败：" + e);
            }

           

        }

    }
    private void Testtt(string  receipt)
    {
        var json = Json.Deserialize(receipt) as Dictionary<string, object>;
        if (json != null)
        {
            string amount = json["amount"].ToString();
            string orderId = json["orderId"].ToString();
            string productId = json["productId"].ToString();

            string currencyCode = string.Empty;

            // The currency comes from the cache when a product callback has stored it; otherwise
            // the fixed symbol is used.
            if (IABPayManager.goodInfoDic.ContainsKey(productId))
            {
                currencyCode = IABPayManager.goodInfoDic[productId].price_currency_code;
            }
            else
            {
                currencyCode = "¥";
            }
        }
    }


}
