/*
 * Is one selectable head-icon cell in the icon picker. Initialize clears its highlight, in-use and
 * lock markers and loads the icon texture into a sprite asynchronously. If the icon is unlocked
 * and its id matches the saved "HeadIconUse" preference, it is marked in use; if locked, it shows
 * a lock marker chosen by its unlock currency. A click makes the owning window select the cell and
 * shows the unlock explanation. An unlocked icon is then used through the window; a diamond-locked
 * icon first has its connection and balance checked before the window opens the unlock dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class PlayerHeadIconItem : MonoBehaviour {
    public Image headIcon_Image;
    public GameObject BG_choose_obj;
    public GameObject Use_Image_obj;
    public GameObject Lock_Image_obj;
    public GameObject Lock_diamond_Image_obj;

    public PlayerHeadIconConfig config;

    PlayerHeadIconWindow win;
    /// <summary>
    /// Set in Initialize; it decides what a click does. It becomes false when the unlock dialog
    /// calls Initialize again after a successful purchase.
    /// </summary>
    private bool isLock;

    public void Initialize(bool isLock, PlayerHeadIconConfig config, PlayerHeadIconWindow win) {
        this.isLock = isLock;
        this.config = config;
        this.win = win;

        BG_choose_obj.SetActive(false);
        Use_Image_obj.SetActive(false);
        Lock_Image_obj.SetActive(false);
        Lock_diamond_Image_obj.SetActive(false);

        // The sprite is assigned whenever the load callback fires, which may be after the rest of
        // Initialize has run. When MemoryData is null, the previous sprite stays. The sprite
        // covers the whole texture with a centred pivot.
        ResourcesManager.Instance.LoadResourcesDataAsync(config.iconPath, (ResourceAssetData data) => {
            if (data.MemoryData != null) {
                Texture2D t2d = data.MemoryData as Texture2D;
                headIcon_Image.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            }
        });


        if (!isLock) {
            // The default here is -1, so no cell is marked in use when the preference is unset.
            // The window's OnShowWindowEnd uses 0 as its default instead.
            if (PlayerPrefs.GetInt("HeadIconUse", -1) == config.id) {
                UseIcon(true);
            }
        }
        else {
            // "levelGemstonePiece" and "ShareLikeAward" share the plain lock marker and "diamond"
            // gets the diamond marker; any other type shows neither.
            if (config.unlockCoinType == "levelGemstonePiece" || config.unlockCoinType == "ShareLikeAward") {
                Lock_Image_obj.SetActive(true);
            }
            else if (config.unlockCoinType == "diamond") {
                Lock_diamond_Image_obj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 使用当前按钮对应的icon
    /// </summary>
    public void UseIcon(bool use) {
        Use_Image_obj.SetActive(use);
    }

    /// <summary>
    /// 选中该按钮
    /// </summary>
    public void Choose(bool isChoose) {
        BG_choose_obj.SetActive(isChoose);
    }

    /// <summary>
    /// 显示解锁条件的文字
    /// </summary>
    public void ShowText() {
        if (config.unlockCoinType == "ShareLikeAward") {
            win.ShowShowExplainText(UILangLocalManager.GetText("likeFB"));
        }
        else if (config.unlockCoinType == "levelGemstonePiece") {
            if (config.levelMapType == LevelMapType.TraditionalForest.ToString()) {
                // The level is shown as unlockLevel plus one, so unlockLevel 4 reads as level 5. A
                // map type matching neither check leaves the explanation text unchanged.
                win.ShowShowExplainText(UILangLocalManager.GetText("piecesUnclok", new object[] { config.unlockLevel + 1 }));
            }
            if (config.levelMapType == LevelMapType.HallowmasType.ToString()) {
                win.ShowShowExplainText(UILangLocalManager.GetText("pleasePassHallowmasLevel", new object[] { config.unlockLevel + 1 }));
            }
        }
        else if (config.unlockCoinType == "diamond") {
            win.ShowShowExplainText(UILangLocalManager.GetText("costDiamondUnLock", new object[] { config.unlockNumber }));
        }
        else if (config.unlockCoinType == "none") {
            win.ShowShowExplainText(string.Empty);
        }
    }

    #region ui event
    /// <summary>
    /// Selection and explanation happen before the lock check, so a locked icon still gets
    /// highlighted. A locked icon whose type is not "diamond" does nothing further.
    /// </summary>
    public void Button_Click() {
        AudioManager.Instance.PlaySFX("button");
        win.ChooseAItem(this);
        ShowText();
        if (isLock) {
            if (config.unlockCoinType == "diamond") {
                // When offline or not logged in, the method returns before the balance is checked.
                if (NetworkManager.Instance.networkState != NetworkState.Connected || !UserData.IsLoginSucess) {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
                    return;
                }
                // A balance equal to the cost is enough: 50 diamonds against a cost of 50 opens
                // the dialog.
                if (UserData.DiamondNumber < config.unlockNumber) {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
                }
                else {
                    win.ShowUnlockDialog(this);
                }
            }
        }
        else {
            win.UseItem(this);
        }
    }
    #endregion

}
