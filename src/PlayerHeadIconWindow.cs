/*
 * Is the head-icon picker window. Initialize creates or reuses one PlayerHeadIconItem per config
 * entry, gives each its lock state from the unlock data, and plays the open animation; once shown,
 * the saved icon is put in use. The window tracks one selected item and one in-use item, clearing
 * the marker on the previous one whenever either changes. Using an icon saves its id to
 * preferences and UserData, tells the server, and refreshes the icon in ShowPlayModelWindow. The
 * unlock dialog runs a second animation of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GALMETOR;

public class PlayerHeadIconWindow : UIWindowBase {
    public Text ShowExplain_Text;

    public PlayerHeadIconUnlockDialog dialog;


    public GameObject ItemPrefab;
    public Transform ItemsParent;

    /// <summary>
    /// Each holds at most one item and is null until the first selection or use.
    /// </summary>
    PlayerHeadIconItem chooseItem;
    PlayerHeadIconItem useItem;

    /// <summary>
    /// Kept across Initialize calls so that reopening the window reuses the existing cells.
    /// </summary>
    List<PlayerHeadIconItem> listItem = new List<PlayerHeadIconItem>();

    AniUIOpen01 aniUI;
    private float n_toColor = 1f;
    private Vector3 v3_bgFrom = new Vector3(1300, 25, 0);
    private Vector3 v3_bgTo = new Vector3(0, 25, 0);
    /// <summary>
    /// These work out to (202, -635) and (202, -317) and are handed to AniUIOpen01 unchanged.
    /// </summary>
    private Vector3 v2_sizeFrom = new Vector2(1010 - 808, 120 - 755);
    private Vector3 v2_sizeTo = new Vector2(1010 - 808, 120 - 437);
    public GameObject go_black;
    public GameObject go_lightBG;
    public GameObject go_Mask;
    public GameObject go_closeButton;

    public AniUIOpen01 aniUI2;
    private float n_toColor2 = 1f;
    private Vector3 v3_bgFrom2 = new Vector3(1300, 14, 0);
    private Vector3 v3_bgTo2 = new Vector3(0, 14, 0);
    private Vector3 v2_sizeFrom2 = new Vector2(100, -635);
    private Vector3 v2_sizeTo2 = new Vector2(100, -232);
    public GameObject go_black2;
    public GameObject go_lightBG2;
    public GameObject go_Mask2;
    public GameObject go_closeButton2;


    public override void Initialize() {
        dialog.gameObject.SetActive(false);

        List<PlayerHeadIconConfig> confs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();

        for (int i = 0; i < confs.Count; i++) {
            PlayerHeadIconConfig conf = confs[i];
            bool isLock = !Singleton<PlayerPartUnlockDataController>.Instance.IsUnlock(PlayerPartType.HeadIcon, conf.id);
            PlayerHeadIconItem item = null;
            // Cells are created only while the list size differs from the config count. On a later
            // call with the same count, cell i is reused with config i; for example, 12 configs
            // create 12 cells the first time and reuse them afterwards.
            if (listItem.Count != confs.Count) {
                GameObject itemObj = GameObject.Instantiate(ItemPrefab);
                itemObj.SetActive(true);
                itemObj.transform.SetParent(ItemsParent);
                item = itemObj.GetComponent<PlayerHeadIconItem>();
                listItem.Add(item);
            }
            else {
                item = listItem[i];
            }
            item.Initialize(isLock, conf, this);
        }

        //open ui show  action
        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);
        aniUI.OpenAni((o) => {
        });

    }

    protected override void OnShowWindowEnd() {
        // The default here is 0, so with no saved preference the icon with id 0 is used if it
        // exists, and that use is also sent to the server.
        int id = PlayerPrefs.GetInt("HeadIconUse", 0);
        PlayerHeadIconItem item = GetPlayerHeadIconItem(id);
        if (item != null) {
            UseItem(item);
            item.ShowText();
        }
    }

    /// <summary>
    /// Linear search that returns the first cell with a matching id, or null if none matches.
    /// </summary>
    PlayerHeadIconItem GetPlayerHeadIconItem(int id) {
        foreach (PlayerHeadIconItem item in listItem) {
            if (item.config.id == id)
                return item;
        }
        return null;
    }

    public void ShowShowExplainText(string text) {
        ShowExplain_Text.text = text;
    }

    /// <summary>
    /// On the first call there is no previous selection to clear.
    /// </summary>
    public void ChooseAItem(PlayerHeadIconItem item) {
        if (chooseItem) {
            chooseItem.Choose(false);
        }

        chooseItem = item;
        chooseItem.Choose(true);
    }

    /// <summary>
    /// 使用某个头像
    /// </summary>
    public void UseItem(PlayerHeadIconItem item) {
        if (useItem) {
            useItem.UseIcon(false);
        }

        useItem = item;
        useItem.UseIcon(true);

        // The id is stored in three places: preferences, UserData.headIcon as a string, and the
        // server.
        PlayerPrefs.SetInt("HeadIconUse", item.config.id);
        UserData.headIcon = item.config.id.ToString();

        var controller = NetworkManager.Instance.GetMessageController<PlayerHeadIconNet>();
        controller.UseHeadIcon(item.config.id);

        ShowPlayModelWindow win = UIManager.Instance.GetUIWindowInCache<ShowPlayModelWindow>();
        win.SetPlayerIcon();
    }

    public void ShowUnlockDialog(PlayerHeadIconItem item) {
        dialog.gameObject.SetActive(true);
        // A new animator is created each time the dialog opens; the dialog reads aniUI2 to close
        // itself.
        aniUI2 = new AniUIOpen01();
        aniUI2.Initialize(go_black2, n_toColor2, go_lightBG2, v3_bgFrom2, v3_bgTo2, v2_sizeFrom2, v2_sizeTo2, go_Mask2, go_closeButton2);
        aniUI2.OpenAni((o) => {
        });
        dialog.Initialize(item, this);
    }

    #region ui event
    /// <summary>
    /// After the close animation, or straight away if aniUI was never created, the window hides and
    /// ShowPlayModelWindow is reopened.
    /// </summary>
    public void Button_back() {
        if (aniUI != null) {
            aniUI.CloseAni((o) => {
                UIManager.Instance.HideWindow(this, () => {
                    UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
                });
            });
        }
        else {
            UIManager.Instance.HideWindow(this, () => {
                UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
            });
        }
    }

    /// <summary>
    /// Exit first closes the unlock dialog if it is open, and leaves the window only otherwise.
    /// </summary>
    public override void Button_Exit() {
        if (dialog.gameObject.activeSelf) {
            dialog.Button_dialog_No();
        }
        else {
            Button_back();
        }
    }
    #endregion


}
