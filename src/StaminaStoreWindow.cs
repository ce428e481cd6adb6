/*
 * Shows the stamina packs listed in config, lets the player pick one, and spends diamonds to buy
 * it. Initialize builds or reuses one item view per config row and plays the open animation. Items
 * call ChooseItem, which keeps at most one selection and shows the OK button only while something
 * is selected. Button_OK checks the diamond balance, then either applies the purchase locally in
 * test mode or sends a network request and applies it in the callback. Closing through Button_Back
 * clears the selection before hiding, so no item stays highlighted on the next opening.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StaminaStoreWindow : UIWindowBase
{
    /// <summary>
    /// Item views are kept across openings, so Initialize instantiates only rows beyond those
    /// already built.
    /// </summary>
    private List<StaminaStoreItem> itemList = new List<StaminaStoreItem>();

    public GameObject itemPrefab;
    public GameObject parent_OBJ;
    public GameObject button_ok_obj;
    public List<StaminaStoreConfig> confList;
    public ScrollRect scrollrect;

    private AniUIOpen01 aniUI;
    public GameObject go_black;
    public GameObject go_lightBG;
    /// <summary>
    /// These start and end values are handed to the open and close animation; for example, the
    /// background moves from x 1300 to x 0 at a fixed y of 59.
    /// </summary>
    private float n_toColor = 1;
    private Vector3 v3_bgFrom = new Vector3(1300.0f, 59, 0);
    private Vector3 v3_bgTo = new Vector3(0, 59, 0);
    private Vector3 v2_sizeFrom = new Vector2(202, -635);
    private Vector3 v2_sizeTo = new Vector2(202, -317);
    public GameObject go_Mask;
    public GameObject go_closeButton;

    protected override void OnAwake()
    {
        // The config list is read once on awake, and every later Initialize reuses it.
        confList = ConfigDataManager.GetConfig<StaminaStoreConfig>();
    }

    public override void Initialize()
    {
        // Scrolling is enabled only for more than four packs: five rows enable it, while four or
        // fewer leave the list fixed.
        if (confList.Count > 4)
        {
            scrollrect.enabled = true;
        }
        else
        {
            scrollrect.enabled = false;
        }
        for (int i = 0; i < confList.Count; i++)
        {
            StaminaStoreItem item;
            // An index past the last built item creates a new one. With 3 built items and 5 config
            // rows, indices 3 and 4 are instantiated and 0 to 2 are reused. Built items beyond the
            // config count are left untouched.
            if (i > itemList.Count - 1)
            {
                GameObject go = Object.Instantiate(itemPrefab);
                go.SetActive(true);
                go.transform.SetParent(parent_OBJ.transform);
                item = go.GetComponent<StaminaStoreItem>();
                itemList.Add(item);
            }
            else
            {
                item = itemList[i];
            }
            item.Initialize(confList[i], this);
        }
        // The OK button stays hidden until ChooseItem receives a non-null item.
        button_ok_obj.SetActive(false);
        
        // Each Initialize creates a new animation object, replacing the previous one.
        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);
        aniUI.OpenAni(o => { });
    }
    protected override void OnHideWindow()
    {
        // Unity's bool conversion of a component is false for null or destroyed objects, so this
        // runs only with a live selection.
        if (currentChooseItem)
        {
            currentChooseItem.Choose(false);
            currentChooseItem = null;
            button_ok_obj.SetActive(false);
        }
    }

    private StaminaStoreItem currentChooseItem;
    public void ChooseItem(StaminaStoreItem item)
    {
        // The previous item is deselected before the new one is stored. Passing null clears the
        // selection and hides OK.
        if (currentChooseItem)
        {
            currentChooseItem.Choose(false);
        }
        currentChooseItem = item;
        if (currentChooseItem != null)
        {
            currentChooseItem.Choose(true);
            button_ok_obj.SetActive(true);
        }
        else
        {
            button_ok_obj.SetActive(false);
        }
    }

    public void Button_Back()
    {
        // The selection is cleared first. When an animation exists, the window hides only after
        // the close animation finishes; otherwise it hides at once with a false flag.
        ChooseItem(null);
        if (aniUI != null)
        {
            aniUI.CloseAni(o => 
            {
                UIManager.Instance.HideWindow(this, null, true);
            });
        }
        else
        {
            UIManager.Instance.HideWindow(this, null, false);
        }
    }

    public override void Button_Exit()
    {
        Button_Back();
    }
    public void Button_OK()
    {
        if (currentChooseItem)
        {
            currentChooseItem.Choose(false);
        }
        button_ok_obj.SetActive(false);
        // Deselecting and hiding OK happen before the balance check, so a failed purchase also
        // leaves nothing selected.
        StaminaStoreConfig conf = currentChooseItem.conf;

        // The check is strictly greater, so a cost equal to the balance is allowed: a cost of 50
        // with 50 diamonds leaves 0.
        if (conf.costNum > UserData.DiamondNumber)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "noDiamond");
            return;
        }
        // Test mode deducts diamonds and adds stamina locally without any server call.
        if (UserData.TestModel)
        {
            UserData.DiamondNumber -= conf.costNum;
            MonoSingleton<StaminaChangeController>.Instance.SetStaminaNum(conf.goodsNumber + UserData.Stamina);
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyStaminaSuccess", conf.goodsNumber);
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
        }
        else
        {
            // Without a network connection no request is made; the selection was already cleared
            // above.
            if(!GameLogicManager.NetWorkStateCheck(true))
            {
                return;
            }
            var stamina = GALMETOR.NetworkManager.Instance.GetMessageController<StaminaChangeNet>();
            // Diamonds and stamina change only when the server reports success. The callback
            // captures conf, so the values used are those of the pack chosen when OK was pressed.
            stamina.BuyStamina(conf.goodsNumber, conf.costNum, result =>
            {
                Debug.Log("BuyStamina : " + result);
                if (result)
                {
                    MonoSingleton<StaminaChangeController>.Instance.SetStaminaNum(conf.goodsNumber + UserData.Stamina);
                    UserData.DiamondNumber -= conf.costNum;
                    GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerInfo);
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyStaminaSuccess", conf.goodsNumber);
                }
                else
                {
                    GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "BuyStaminaFail");
                }
            });
        }
    }
}
