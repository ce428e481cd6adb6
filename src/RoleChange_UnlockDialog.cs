/*
 * Confirms a diamond purchase of a skin or trail. An Initialize overload stores the chosen item,
 * its config and the part type, loads the icon and shows the cost. Button_dialog_Yes then checks
 * the connection, opens a waiting dialog and sends the matching unlock request; on success it
 * records the unlock, deducts diamonds and refreshes the role-change window. Button_dialog_No,
 * also called by the window's Exit, just hides the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleChange_UnlockDialog : MonoBehaviour {
    public Image headSprite;
    public Text m_costDiamondNum;
    public PlayerSkinInfoConfig skinConfig;
    public PlayerTrailInfoConfig trailConfig;
    private RoleChangeItem skinItem;
    private TrailChangeItem trailItem;
    /// <summary>
    /// Set by whichever Initialize overload ran last; decides which request Button_dialog_Yes
    /// sends.
    /// </summary>
    private PlayerPartType partType;
    public void Initialize(RoleChangeItem item , PlayerPartType partType)
    {
        skinConfig = item.infoConfig;
        skinItem = item;
        this.partType = partType;
        // The icon is applied when the load completes, which may be after the dialog is already
        // visible.
        ResourcesManager.Instance.LoadResourcesDataAsync(skinConfig.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture2d = (Texture2D)data.MemoryData;
                headSprite.sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));

            }
        });
        // Shows the price as X plus the cost, e.g. X30.
        m_costDiamondNum.text = "X" + skinConfig.unlockNumber;
    }

    public void Initialize(TrailChangeItem item, PlayerPartType partType)
    {
        trailConfig = item.infoConfig;
        trailItem = item;
        this.partType = partType;
        ResourcesManager.Instance.LoadResourcesDataAsync(trailConfig.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture2d = (Texture2D)data.MemoryData;
                headSprite.sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));

            }
        });
        m_costDiamondNum.text = "X" + trailConfig.unlockNumber;
    }
    public void Button_dialog_Yes()
    {
        AudioManager.Instance.PlaySFX("button");

        // Without a connected network and a successful login, only a hint is shown and nothing is
        // sent.
        if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.Connected || !UserData.IsLoginSucess)
        {

            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");//请尝试连接服务器
            return;
        }
        // The cached window is fetched here so the response callback can refresh its lists.
        RoleChangeWindow rolewin = UIManager.Instance.GetUIWindowInCache<RoleChangeWindow>();
        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>(win =>
        {
            ((ShowWaringDialogWindow)win).Initialize(string.Empty, true);
            if (partType == PlayerPartType.RoleSkin)
            {
                RoleChangeNet roleChangeController = GALMETOR.NetworkManager.Instance.GetMessageController<RoleChangeNet>();
                // The request carries the skin id, its cost and the fixed value 2; the callback
                // reports success or failure.
                roleChangeController.UnlockRoleAction(skinConfig.id, skinConfig.unlockNumber, 2, (bool result) =>
                {
                    if (result)
                    {
                        // On success the unlock and the diamond deduction are applied locally, all
                        // items are re-initialized so lock badges update, the bought item is
                        // selected and the diamond label is refreshed.
                        Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.RoleSkin, skinConfig.id);
                        UserData.DiamondNumber -= skinConfig.unlockNumber;
                        rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
                        skinItem.Initialize(skinItem.win, skinConfig);
                        rolewin.roleChangeScrollViewControl.ChooseItem(skinItem);
                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                        rolewin.CloseBuyButton();
                       
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "unlockFail");
                    }
                    // The waiting dialog is hidden after either outcome.
                    UIManager.Instance.HideWindow("ShowWaringDialogWindow");
                });
            }
            else if (partType == PlayerPartType.TrailEffect)
            {
                TrailChangeNet trailController = GALMETOR.NetworkManager.Instance.GetMessageController<TrailChangeNet>();
                trailController.UnlockTrailAction(trailConfig.id, trailConfig.unlockNumber, 2, (bool result) =>
                {
                    if (result)
                    {
                        // Mirrors the skin path for trails, using the trail config and item.
                        Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.TrailEffect, trailConfig.id);
                        UserData.DiamondNumber -= trailConfig.unlockNumber;
                        rolewin.roleChangeScrollViewControl.CreateRoleChangeItems();
                        trailItem.Initialize(trailItem.win, trailConfig);
                        rolewin.roleChangeScrollViewControl.ChooseItem(trailItem);
                        GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                        rolewin.CloseBuyButton();
                    }
                    else
                    {
                        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "unlockFail");
                    }
                    UIManager.Instance.HideWindow("ShowWaringDialogWindow");
                });
            }
        });

        // The dialog hides as soon as the request is sent; the callbacks run later against the
        // fields it stored.
        gameObject.SetActive(false);
    }

    public void Button_dialog_No()
    {
        AudioManager.Instance.PlaySFX("button");
        gameObject.SetActive(false);
    }
}
