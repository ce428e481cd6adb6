/*
 * One cell in the trail list of RoleChangeWindow. Initialize stores the config and the window,
 * loads the icon asynchronously and shows the lock state with the matching cost badge. A tap on a
 * locked trail shows a hint explaining how to unlock it, or opens the window's buy button when
 * diamonds and a logged-in connection are available. A tap on an owned trail closes that button.
 * In every case the cell passes itself to the window's scroll view control as the chosen item.
 */
using GALMETOR;
using UnityEngine;
using UnityEngine.UI;

public class TrailChangeItem : MonoBehaviour
{
    public Image headSprite;
    public Text starNumber_Text;
    public GameObject UnlockCoin_OBJ,
                      UnlockCoin_Star_OBJ,
                      UnlockCoin_Diamond_OBJ,
                      UnlockCoin_Award_OBJ;
    public GameObject chooseBtn_Obj;
    public GameObject chooseImage_Obj;
    public RectTransform spriteBG;
    /// <summary>
    /// Recomputed by ShowLockOrUnlockState from the unlock data controller; Button_Choose branches
    /// on it.
    /// </summary>
    public bool isLock;
    public PlayerTrailInfoConfig infoConfig;
    [HideInInspector]
    public RoleChangeWindow win;

    /// <summary>
    /// Original background size, captured in Awake before any selection widens it, so
    /// CancelChooseThisItem can restore it.
    /// </summary>
    Vector2 spriteBGSizeDelta;

    void Awake()
    {
        spriteBGSizeDelta = spriteBG.sizeDelta;
        chooseImage_Obj.SetActive(false);
    }

    public void Initialize(RoleChangeWindow win, PlayerTrailInfoConfig infoConfig)
    {
        this.infoConfig = infoConfig;
        this.win = win;

        // The lock state below is shown immediately, without waiting for this load. If the loaded
        // data is null, the previous sprite stays.
        ResourcesManager.Instance.LoadResourcesDataAsync(infoConfig.iconPath, (data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D tempTexture = (Texture2D)data.MemoryData;
                // The sprite spans the whole texture with a centred pivot.
                headSprite.sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0.5f, 0.5f));
            }
        });

        ShowLockOrUnlockState(infoConfig);
    }


    void ShowLockOrUnlockState(PlayerTrailInfoConfig infoConfig)
    {
        // Locked means the controller does not report this id as unlocked under TrailEffect.
        isLock = !Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(PlayerPartType.TrailEffect, infoConfig.id);

        if (isLock)
        {
            // Type strings are matched exactly; a locked trail with any other type leaves all
            // badges as they were.
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                UnlockCoin_OBJ.SetActive(false);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(true);
            }
            //星星
            else if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(true);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                // The current count is always written as a red zero, so an unlockNumber of 3 reads
                // 0/3.
                starNumber_Text.text = "<color=red>" + 0 + "</color>/" + infoConfig.unlockNumber;
            }
            //钻石
            else if (infoConfig.unlockCoinType == "diamond")
            {
                int selectDiamondNumber = UserData.DiamondNumber;
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(true);
                UnlockCoin_Award_OBJ.SetActive(false);

                // Red when short, green when enough: with 50 diamonds and a cost of 80 it reads
                // 50/80 in red, and with 120 it reads 120/80 in green.
                if (selectDiamondNumber < infoConfig.unlockNumber)
                {
                    starNumber_Text.text = "<color=red>" + selectDiamondNumber + "</color>/" + infoConfig.unlockNumber;
                }
                else
                {
                    starNumber_Text.text = "<color=green>" + selectDiamondNumber + "</color>/" + infoConfig.unlockNumber;
                }
            }
        }
        else
        {
            // Only the parent cost group is hidden; the child badges keep their last state.
            UnlockCoin_OBJ.SetActive(false);
        }
    }





    /// <summary>
    /// 选中自己的时候调用的方法
    /// </summary>
    public void ChooseThisItem(bool isShowChooseImage = true)
    {
        //点击显示的图片和放大
        chooseImage_Obj.SetActive(isShowChooseImage);
        // Selection fixes the width at 430 and keeps the current height.
        spriteBG.sizeDelta = new Vector2(430, spriteBG.sizeDelta.y);
    }

    /// <summary>
    /// 取消选中自己的时候调用的方法
    /// </summary>
    public void CancelChooseThisItem(bool isShowChooseImage = false)
    {
        //点击显示的图片和恢复大小
        chooseImage_Obj.SetActive(isShowChooseImage);
        spriteBG.sizeDelta = spriteBGSizeDelta;
    }

    public void Button_Choose()
    {
        AudioManager.Instance.PlaySFX("button");
        if (isLock)
        {
            Debug.LogWarning("infoConfig.unlockCoinType :" + infoConfig.unlockCoinType);
            //分享
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "likeFB");
                Debug.LogWarning("ShareLikeAward");
            }
            //星星
            else if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                Debug.LogWarning("levelGemstonePiece");
                // The two level types are checked separately, and the hint shows unlockLevel plus
                // one, so 4 is shown as 5. Any other levelMapType string shows no hint.
                if (infoConfig.levelMapType == LevelMapType.TraditionalForest.ToString())
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "piecesUnclok", infoConfig.unlockLevel + 1);
                }

                if (infoConfig.levelMapType == LevelMapType.HallowmasType.ToString())
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "pleasePassHallowmasLevel", infoConfig.unlockLevel + 1);
                }
            }
            //钻石
            else if (infoConfig.unlockCoinType == "diamond")
            {
                int selectDiamondNumber = UserData.DiamondNumber;
                // Diamonds are checked before the network, so a player short of diamonds sees that
                // hint even while offline.
                if (selectDiamondNumber < infoConfig.unlockNumber)
                {
                    //点击购买按钮钻石不足就提示玩家
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
                }
                else if (NetworkManager.Instance.networkState != NetworkState.Connected ||
                         UserData.IsLoginSucess == false)
                {
                    //点击购买按钮网络没有连接就提示玩家要连接服务器才可以买
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
                }
                else
                {
                    //显示购买按钮
                    win.OpenBuyButton(this);
                }
            }
        }
        else
        {
            // An owned trail closes any buy button left open by an earlier locked item.
            win.CloseBuyButton();
        }
        // Runs on every path, locked or not, so the tapped cell always becomes the current choice.
        win.roleChangeScrollViewControl.ChooseItem(this);
    }
}
