/*
 * Is a confirmation popup for buying a head icon with diamonds. Initialize takes the icon's config
 * from the item, loads its picture, and shows the cost and the current balance. Confirming opens a
 * waiting dialog and sends the unlock request. On success it records the unlock locally, subtracts
 * the cost, re-initializes the item as unlocked and broadcasts UpdatePlayerInfo; in either case it
 * then hides the waiting dialog. Both buttons close the popup through the window's aniUI2 close
 * animation when that exists.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;

public class PlayerHeadIconUnlockDialog : MonoBehaviour {
    public Image headSprite;
    public Text m_costDiamondNum, m_haveDiamondNum;

    public PlayerHeadIconConfig infoConfig;
    PlayerHeadIconItem item;
    PlayerHeadIconWindow win;

    public void Initialize(PlayerHeadIconItem item, PlayerHeadIconWindow win) {
        this.infoConfig = item.config;
        this.item = item;
        this.win = win;

        ResourcesManager.Instance.LoadResourcesDataAsync(infoConfig.iconPath, (ResourceAssetData data) => {
            if (data.MemoryData != null) {
                Texture2D t2d = data.MemoryData as Texture2D;
                headSprite.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
            }
        });
        // A cost of 50 shows as "X50".
        m_costDiamondNum.text = "X" + infoConfig.unlockNumber;
        m_haveDiamondNum.text = UserData.DiamondNumber + string.Empty;
    }

    #region ui event
    public void Button_dialog_Yes() {
        AudioManager.Instance.PlaySFX("button");
        // The connection is checked again because its state may have changed since the item was
        // clicked.
        if (NetworkManager.Instance.networkState != NetworkState.Connected || !UserData.IsLoginSucess) {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "plaeaseConnectToServer");
            return;
        }
        UIManager.Instance.OpenWindow<ShowWaringDialogWindow>((win) => {
            (win as ShowWaringDialogWindow).Initialize(string.Empty, true);
            var controller = NetworkManager.Instance.GetMessageController<PlayerHeadIconNet>();
            // The cost sent is the configured unlockNumber. The local balance is reduced only
            // after the server reports success.
            controller.UnlockHeadIconAction(infoConfig.id, infoConfig.unlockNumber, 2, (result) => {
                Debug.Log("UnlockHeadIconAction : " + result);
                if (result) {
                    Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.HeadIcon, infoConfig.id);
                    UserData.DiamondNumber -= infoConfig.unlockNumber;
                    // Re-initializing with isLock false removes the lock markers so the next click
                    // uses the icon. The icon is not put in use automatically.
                    item.Initialize(false, infoConfig, this.win);

                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                }
                else
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "unlockFail");
                UIManager.Instance.HideWindow("ShowWaringDialogWindow", null);

            });
        });

        // The popup closes at once without waiting for the server reply; that reply is handled
        // inside the waiting dialog's callback.
        if (win.aniUI2 != null) {
            win.aniUI2.CloseAni((o) => {
                this.gameObject.SetActive(false);
            });
        }
        else {
            this.gameObject.SetActive(false);
        }
    }

    public void Button_dialog_No() {
        AudioManager.Instance.PlaySFX("button");
        if (win.aniUI2 != null) {
            win.aniUI2.CloseAni((o) => {
                this.gameObject.SetActive(false);
            });
        }
        else {
            this.gameObject.SetActive(false);
        }
    }
    #endregion
}
