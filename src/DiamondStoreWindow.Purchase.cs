/*
 * Runs the diamond store's purchase flow. OnAwake routes IABPayManager's result and cancel
 * callbacks to this window, and Item_Choose records the chosen item's id in GoodsID.
 * Button_ClickBuy opens a "Paying..." dialog and passes that id to IABPayManager.Pay. The store's
 * answer comes back through FromAppStoreBack, which sends the receipt to the server through
 * DiamondStoreNet, and Re_BuyInfo handles the server's reply. Every failure or cancel path shows a
 * short hint and hides the "Paying..." dialog by name.
 */
using UnityEngine;
using GALMETOR;
using LitJson;

public partial class DiamondStoreWindow
{
    /// <summary>
    /// Holds the id of the selected item, or is empty when nothing is chosen.
    /// </summary>
    private string GoodsID = string.Empty;
    /// <summary>
    /// 打开钻石商店
    /// </summary>
    public static void OpenDiamondStore()
    { 
        // In test mode the store opens without the network check.
        if (UserData.TestModel)
        {
            UIManager.Instance.OpenWindow<DiamondStoreWindow>();
            return;
        }
        if (!GameLogicManager.NetWorkStateCheck(isShowTip: true))
        {
            return;
        }
        UIManager.Instance.OpenWindow<DiamondStoreWindow>();      
    }

    public void Button_close()
    {
        CancelChoose();
        // CancelChoose has already cleared the selection. Without aniUI the window hides at once;
        // otherwise it hides when the close animation calls back.
        if(aniUI == null)
        {
            UIManager.Instance.HideWindow(this, null);
            return;
        }
        aniUI.CloseAni(delegate (object[] o) { UIManager.Instance.HideWindow(this, null); }, new object[0]);
    }
    protected override void OnAwake()
    {
        // These are plain assignments, so each one replaces any handler set before, and the
        // results go to the window that woke last.
        IABPayManager.payInfoBack_Delegate = FromAppStoreBack;
        IABPayManager.cancelPayCallBack_Delegate = UserCancelledBuy;
        // confList is the set of rows that FromAppStoreBack matches store ids against.
        confList = ConfigDataManager.GetConfig<DiamondStoreConfig>();
    }

    public override void Button_Exit()
    {
        Button_close();
    }
    // 选择物品
    public void Item_Choose(DiamondShopItem cs_item)
    {
        // The previous highlight is cleared first, so only one item shows as chosen.
        CancelChoose();
        GoodsID = cs_item.configList.id;
        go_nowChooseItem = cs_item;
        go_nowChooseItem.go_bgChoose.SetActive(true);
        go_ButtonOK.SetActive(true);
    }
    // 取消物品选择
    public void CancelChoose()
    {
        GoodsID = string.Empty;
        if(go_nowChooseItem != null)
        {
            go_nowChooseItem.go_bgChoose.SetActive(false);
        }
        go_nowChooseItem = null;
        go_ButtonOK.SetActive(false);
    }

    // 确认购买
    public void Button_ClickBuy()
    {
      
        if (!GameLogicManager.NetWorkStateCheck(isShowTip: true))
            return;

        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>(
            delegate (UIWindowBase win)
            {
                ShowWaringDialogWindow a = (ShowWaringDialogWindow)win;
                a.ShowInTop();
                a.Initialize("Paying...", false);

                // The dialog hides itself after 1.2 seconds, whatever the payment result is.
                SetTimeout.add(1.2f, delegate ()
                {
                    UIManager.Instance.HideWindow("ShowWaringDialogWindow");
                });
            });
        
        IABPayManager.Pay(GoodsID);
        Debug.Log("购买物品：" + GoodsID);
        CancelChoose();

    }
    /// <summary>
    /// 收到购买信息
    /// </summary>
    /// <param name="GoodsID"></param>
    public void FromAppStoreBack(string GoodsID, string receipt)
    {
        Debug.Log("购买信息的ID： " + GoodsID);
        Debug.Log("购买信息返回：" + receipt);
        // The GoodsID parameter hides the field. An empty id is treated as a failed purchase.
        if (GoodsID == string.Empty)
        {
            Buy_Fail();
            return;
        }
        DiamondStoreNet net = NetworkManager.Instance.GetMessageController<DiamondStoreNet>();
        if (UserData.TestModel)
        {
            // In test mode the first row with a matching id is credited locally at once, for
            // example goodsNumber 100 adds 100 diamonds. The method then goes on to the server
            // upload as well.
            for (int i = 0; i < confList.Count; i++)
            {
                if (confList[i].id == GoodsID)
                {

                    net.Buy_Success(confList[i].goodsNumber.ToString());
                    UserData.DiamondNumber += confList[i].goodsNumber;
                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    UIManager.Instance.HideWindow("ShowWaringDialogWindow");
                    break;
                }
            }
        }

        // This lookup returns null for an unknown id. In that case the item event is skipped.
        DiamondStoreConfig config = Utils.GetItemFromFieldValue<DiamondStoreConfig>(confList, "id", GoodsID);

        //币的获得
       if(config != null)
        {
            SDKManager.ItemChangeEvt("item_incoming", "精灵石", config.goodsNumber, "商店购买精灵石");         
        }

        if (GameLogicManager.NetWorkStateCheck(isShowTip: true))
        {
            Debug.Log("上传服务器消息");
 
            // The server's answer arrives in Re_BuyInfo. The pay event is reported only for
            // products that IABPayManager has in its list.
            net.BuyDiamond(GoodsID, receipt, Re_BuyInfo);

            if (IABPayManager.goodInfoDic.ContainsKey(GoodsID))
            {
                var goodInfo = IABPayManager.goodInfoDic[GoodsID];
                SDKManager.PayEvent(goodInfo.productId, goodInfo.price, goodInfo.price_currency_code);
            }            
        }
        else {
            Buy_Fail();
        }
    }

    public void Re_BuyInfo(bool result)
    {
        Debug.Log("服务器返回购买消息，BuyDiamond : " + result);
        if (result)
        {
            // On success no diamonds are added here. The player's info is fetched again from the
            // server instead.
            LoginMessageNet loginMessageTool = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
            loginMessageTool.GetPlayerInfo(null);
            SDKManager.Instance.LogEvent("PayRecharge", GoodsID);
        }
        else
        {
            Buy_Fail();
        }
        UIManager.Instance.HideWindow("ShowWaringDialogWindow");
    }

    /// <summary>
    /// 购买失败
    /// </summary>
    public void Buy_Fail()
    {
        // Buy_Fail serves three cases: an empty id, no network, and a refusal from the server.
        Debug.Log("购买失败");
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyDiamondFail");
        UIManager.Instance.HideWindow("ShowWaringDialogWindow");
    }
    /// <summary>
    /// 用户取消购买
    /// </summary>
    public void UserCancelledBuy(string s)
    {
        Debug.Log("/用户取消购买，UserCancelledBuy : " + s);
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "UserCancelledBuy");
        UIManager.Instance.HideWindow("ShowWaringDialogWindow");
    }
}
