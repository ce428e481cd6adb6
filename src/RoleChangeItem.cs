/*
 * Drives one skin entry in the role-change list. Initialize stores the config and the owning
 * window, loads the icon asynchronously and works out the lock state and cost badge. Button_Choose
 * reacts to a tap by showing a hint, opening the window's buy button or closing it, then always
 * hands the item to the scroll-view controller, which calls ChooseThisItem or CancelChooseThisItem
 * to widen or restore the background. The isLock flag is read by the controller and the window to
 * decide what a selection means.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleChangeItem : MonoBehaviour
{
    public Image headSprite;
    public Text name_Text;
    public Text starNumber_Text;
    public GameObject UnlockCoin_OBJ;
    public GameObject UnlockCoin_Star_OBJ;
    public GameObject UnlockCoin_Diamond_OBJ;
    public GameObject UnlockCoin_piece_OBJ;
    public GameObject UnlockCoin_Award_OBJ;
    public GameObject chooseBtn_Obj;
    public GameObject chooseImage_Obj;
    public RectTransform spriteBG;
    /// <summary>
    /// Set by ShowLockOrUnlockState; the scroll-view controller reads it to decide whether a
    /// selection becomes the current skin.
    /// </summary>
    public bool isLock;
    public PlayerSkinInfoConfig infoConfig;
    [HideInInspector]
    public RoleChangeWindow win;
    /// <summary>
    /// The original background size, captured in Awake before any selection widens it, so
    /// CancelChooseThisItem can restore it.
    /// </summary>
    private Vector2 spriteBGSizeDelta;

    void Awake()
    {
        spriteBGSizeDelta = spriteBG.sizeDelta;
        chooseImage_Obj.SetActive(false);
    }
    public void Initialize(RoleChangeWindow win, PlayerSkinInfoConfig infoConfig)
    {
        this.infoConfig = infoConfig;
        this.win = win;
        // The icon arrives later through the callback; a null MemoryData leaves the previous
        // sprite in place, and the new sprite spans the whole texture with a centred pivot.
        ResourcesManager.Instance.LoadResourcesDataAsync(infoConfig.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture2d = (Texture2D)data.MemoryData;
                headSprite.sprite = Sprite.Create(texture2d, new Rect(0, 0, texture2d.width, texture2d.height), new Vector2(0.5f, 0.5f));
            }
        });
        ShowLockOrUnlockState(infoConfig);
    }
    void ShowLockOrUnlockState(PlayerSkinInfoConfig infoConfig)
    {
        // Starts from the stored unlock record; the star branch below replaces it with a live
        // comparison against the current star count.
        isLock = !Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(PlayerPartType.RoleSkin, infoConfig.id);
        if (infoConfig.unlockCoinType == "star")
        {
            // Only TraditionalForest stars count; with 12 stars and an unlockNumber of 20 the item
            // is locked and the badge reads a red 12 followed by /20.
            int starNumber = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starNumber < infoConfig.unlockNumber)
            {
                isLock = true;
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(true);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                starNumber_Text.text = "<color=red>" + starNumber + "</color>/" + infoConfig.unlockNumber;
            }
            else
            {
                isLock = false;
                UnlockCoin_OBJ.SetActive(false);
            }
        }
        else if (isLock)
        {
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                UnlockCoin_OBJ.SetActive(false);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(true);
            }
            if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(false);
                UnlockCoin_piece_OBJ.SetActive(true);
                UnlockCoin_Award_OBJ.SetActive(false);
                // Pieces always show a red 0 against the required count, whatever the player
                // holds.
                starNumber_Text.text = "<color=red>" + 0 + "</color>/" + infoConfig.unlockNumber;
            }
            else if (infoConfig.unlockCoinType == "diamond")
            {
                int diamondNumber = UserData.DiamondNumber;
                UnlockCoin_OBJ.SetActive(true);
                UnlockCoin_Star_OBJ.SetActive(false);
                UnlockCoin_Diamond_OBJ.SetActive(true);
                UnlockCoin_piece_OBJ.SetActive(false);
                UnlockCoin_Award_OBJ.SetActive(false);
                // The count is red when the player is short and green when they can afford it,
                // e.g. 80 diamonds against a cost of 50 shows green.
                if (diamondNumber < infoConfig.unlockNumber)
                    starNumber_Text.text = "<color=red>" + diamondNumber + "</color>/" + infoConfig.unlockNumber;
                else
                    starNumber_Text.text = "<color=green>" + diamondNumber + "</color>/" + infoConfig.unlockNumber;
            }
        }
        else
        {
            UnlockCoin_OBJ.SetActive(false);
        }
    }
    public void ChooseThisItem(bool isShowChooseImage = true)
    {
        chooseImage_Obj.SetActive(isShowChooseImage);
        // Widens the background to 430 and keeps its height; the chosen image is shown only when
        // the caller passes true.
        spriteBG.sizeDelta = new Vector2(430f, spriteBG.sizeDelta.y);
    }
    public void CancelChooseThisItem(bool isShowChooseImage = false)
    {
        chooseImage_Obj.SetActive(isShowChooseImage);
        spriteBG.sizeDelta = spriteBGSizeDelta;
    }
    public void Button_Choose()
    {
        AudioManager.Instance.PlaySFX("button");
        // A locked item explains how to get it: each unlock type picks its own hint, and only a
        // diamond item with enough diamonds on a connected, logged-in client gets the buy button.
        if (isLock)
        {
            Debug.LogWarning("infoConfig.unlockCoinType :" + infoConfig.unlockCoinType);
            if (infoConfig.unlockCoinType == "ShareLikeAward")
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "likeFB");
            }
            else if (infoConfig.unlockCoinType == "levelGemstonePiece")
            {
                Debug.LogWarning("levelGemstonePiece");
                if (infoConfig.levelMapType == LevelMapType.TraditionalForest.ToString())
                {
                    // The hint receives unlockLevel plus one, so an unlockLevel of 4 is passed as
                    // 5.
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "piecesUnclok", infoConfig.unlockLevel + 1);
                }
                if (infoConfig.levelMapType == LevelMapType.HallowmasType.ToString())
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "pleasePassHallowmasLevel", infoConfig.unlockLevel + 1);
                }
            }
            else if (infoConfig.unlockCoinType == "star")
            {
                GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "Lock");
            }
            else if (infoConfig.unlockCoinType == "diamond")
            {
                if (UserData.DiamondNumber < infoConfig.unlockNumber)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
                }
                else if (GALMETOR.NetworkManager.Instance.networkState != NetworkState.Connected || !UserData.IsLoginSucess)
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
                }
                else
                {
                    win.OpenBuyButton(this);
                }
            }
        }
        else
        {
            // Unlocked items need no purchase, so a buy button left over from an earlier locked
            // choice is hidden.
            win.CloseBuyButton();
        }
        // Runs for locked and unlocked items alike, so the preview changes even when the item
        // cannot be used yet.
        win.roleChangeScrollViewControl.ChooseItem(this);
    }
}
