/*
 * Hosts the role-change screen: it wires up the scroll-view controller, builds the items in
 * Initialize, and when shown switches to its own camera, reselects the saved skin and trail and
 * opens the skin panel. The two panels slide in and out in opposition, and playerPartType records
 * which one is open so the shared buy button knows whether to unlock the skin in skinItemChoose or
 * the trail in trailItemChoose. Hiding or exiting hands the camera and the player object back to
 * the model screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoleChangeWindow : UIWindowBase
{
    public RoleChangeScrollViewControl roleChangeScrollViewControl;
    public Text AdditionEffectDescription_Text;
    public Text starNum_Text;
    public RoleChange_UnlockDialog unlockDialog_OBJ;
    public DoTweenAnimtions scrollView_right_Anim;
    public DoTweenAnimtions scrollView_left_Anim;
    public Text showDiamondNumberText;
    /// <summary>
    /// buy button
    /// </summary>
    public GameObject button_buy_obj;
    public Text button_buy_Text;
    GameObject RoleChangeCamera;
    Transform hangPoint;
    private RoleChangeItem skinItemChoose;
    private TrailChangeItem trailItemChoose;
    public GameObject button_ContentOpen_right, button_ContentOpen_left;
    /// <summary>
    /// Set by the panel buttons; Button_buy reads it to choose which stored item to unlock.
    /// </summary>
    public PlayerPartType playerPartType;
    protected override void OnAwake()
    {
        // Loads both config lists once, before Initialize builds items from them.
        roleChangeScrollViewControl.Initialize(this);
    }
    public override void Initialize()
    {
        unlockDialog_OBJ.gameObject.SetActive(false);
        starNum_Text.text = string.Empty + UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
        // Items are built before star unlocks are recorded; star items compute their lock state
        // from the live star count, so this order does not change what they show.
        roleChangeScrollViewControl.CreateRoleChangeItems();
        roleChangeScrollViewControl.SaveLookUnlockRecord();
        UpdatePlayerInfo();
    }
    protected override void OnShowWindowEnd()
    {
        // The camera and its HangPoint child are looked up once and cached across showings; the
        // main camera object is turned off while this one is active.
        if(RoleChangeCamera==null)
        RoleChangeCamera=GetInstanceObject.GetInstance("RoleChangeCamera");
        RoleChangeCamera.SetActive(true);
        if(hangPoint == null)
        hangPoint = RoleChangeCamera.transform.Find("HangPoint");
		cameraServer.instance.gameObject.SetActive(false);

        int savePlayerID = MultiplayerObjectManager.GetSavePlayerID();
        RoleChangeItem item = roleChangeScrollViewControl.GetRoleChangeItemByPlayerID(savePlayerID);
        roleChangeScrollViewControl.ChooseItem(item);
        // A trail id that was never saved defaults to 0.
        int usetrailID = PlayerPrefs.GetInt("useTrailID",0);
        roleChangeScrollViewControl.ChooseItem(roleChangeScrollViewControl.GetTrailChangeItemByID(usetrailID));
        // Opening the skin panel also reselects the current skin item.
        Button_ContentOpen_right();
    }
    protected override void OnShowWindow()
    {
        // The diamond label refreshes on UpdatePlayerInfo only while the window is shown; the
        // listener is removed on hide.
        GlobalEvent.AddEvent(EventEnum.UpdatePlayerInfo,UpdatePlayerInfo);
    }
    protected override void OnHideWindow()
    {
        RoleChangeCamera.SetActive(false);
        cameraServer.instance.gameObject.SetActive(true);

        GlobalEvent.RemoveEvent(EventEnum.UpdatePlayerInfo, UpdatePlayerInfo);
        
    }
    void UpdatePlayerInfo(params object[] objs) {
        showDiamondNumberText.text = UserData.DiamondNumber.ToString();
    }
    public void OpenBuyButton(RoleChangeItem item)
    {
        button_buy_obj.SetActive(true);
        skinItemChoose = item;
        // Shows the cost as X plus unlockNumber, e.g. X50 for a cost of 50.
        button_buy_Text.text = "X" + item.infoConfig.unlockNumber;
    }
    public void OpenBuyButton(TrailChangeItem item)
    {
        button_buy_obj.SetActive(true);
        trailItemChoose = item;
        button_buy_Text.text = "X" + item.infoConfig.unlockNumber;
    }
    public void CloseBuyButton()
    {
        button_buy_obj.SetActive(false);
    }
    public void ShowUnlockDialog(RoleChangeItem item)
    {
        unlockDialog_OBJ.gameObject.SetActive(true);
        unlockDialog_OBJ.Initialize(item, PlayerPartType.RoleSkin);
    }
    public void ShowUnlockDialog(TrailChangeItem item)
    {
        unlockDialog_OBJ.gameObject.SetActive(true);
        unlockDialog_OBJ.Initialize(item, PlayerPartType.TrailEffect);
    }
    /// <summary>
    /// True when any skin's unlockNumber is within the TraditionalForest star count and its
    /// PlayerLookUnlockRecord key is 0 or unset; the unlock type is not checked.
    /// </summary>
    public static bool IsLookUnlockRecordNew()
    {
        List<PlayerSkinInfoConfig> skinConfigLists = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        for (int i = 0; i < skinConfigLists.Count; i++)
        {
            int starNumber = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starNumber >= skinConfigLists[i].unlockNumber && PlayerPrefs.GetInt("PlayerLookUnlockRecord" + skinConfigLists[i].id, 0) == 0)
            {
                return true;
            }
        }
        return false;
    }
    public void Button_ContentOpen_right()
    {
        playerPartType = PlayerPartType.RoleSkin;
        CloseBuyButton();
        AudioManager.Instance.PlaySFX("button");
        button_ContentOpen_right.SetActive(false);
        scrollView_right_Anim.PlayAnim("Open", scrollView_right_Anim.transform);
        scrollView_left_Anim.PlayAnim("Close", scrollView_left_Anim.transform, () => {
            button_ContentOpen_left.SetActive(true);
        });
        roleChangeScrollViewControl.ChooseItem(roleChangeScrollViewControl.currentChooseSkinItem);
    }
    public void Button_ContentOpen_left()
    {
        
        playerPartType = PlayerPartType.TrailEffect;
        CloseBuyButton();
        AudioManager.Instance.PlaySFX("button");
        
        button_ContentOpen_left.SetActive(false);
        scrollView_left_Anim.PlayAnim("Open", scrollView_left_Anim.transform);
        scrollView_right_Anim.PlayAnim("Close", scrollView_right_Anim.transform, () => {
            button_ContentOpen_right.SetActive(true);
        });
        // Needs the preview player created by an earlier skin choice.
        Player player = roleChangeScrollViewControl.playerObj.GetComponentInChildren<Player>();
        player.HangSomeThing(hangPoint, 140f);
    }
    public override void Button_Exit()
    {
        // While the unlock dialog is open, Exit only dismisses it.
        if (unlockDialog_OBJ.gameObject.activeSelf)
        {
            unlockDialog_OBJ.Button_dialog_No();
            return;
        }
        AudioManager.Instance.PlaySFX("button");
        CameraFade.Instance.FadeInToOut(0.4f, 0.3f, 0.3f, () =>
        {
            // After the fade and the hide, the preview is destroyed and the saved skin is
            // recreated at the model screen's position before that window opens.
            UIManager.Instance.HideWindow(this, () => {
                Destroy(roleChangeScrollViewControl.playerObj);
                GameObject player = MultiplayerObjectManager.ChangePlayerObject(MultiplayerObjectManager.GetSavePlayerID(), true);
                player.transform.position = new Vector3(600f, 690f, 0f);
                UIManager.Instance.OpenWindow<ShowPlayModelWindow>();
            }, false);
        }, null);
    }
    public void Button_DiamondShop()
    {
        AudioManager.Instance.PlaySFX("button");
        DiamondStoreWindow.OpenDiamondStore();
    }
    public void Button_buy()
    {
        // The panel opened last decides whether the skin or the trail stored by OpenBuyButton is
        // offered.
        if (playerPartType == PlayerPartType.RoleSkin)
            ShowUnlockDialog(skinItemChoose);
        else if (playerPartType == PlayerPartType.TrailEffect)
            ShowUnlockDialog(trailItemChoose);
    }
}
