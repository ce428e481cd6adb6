/*
 * Sets up the store window by turning scrolling on or off from the number of config rows and
 * filling the list with one entry per row. It then hides the buy button and plays the opening
 * animation, using an empty callback.
 */
using UnityEngine;
using UnityEngine.UI;
using GALMETOR;
using LitJson;


public partial class DiamondStoreWindow : UIWindowBase
{
    public override void Initialize()
    {
        // With 5 rows scrolling is on; with 4 or fewer it is off.
        if(confList.Count > n_itemNum )
        {
            ScrollView.enabled = true;
        }
        else
        {
            ScrollView.enabled = false;
        }
        InitializeItems();
        ui_BuyButton.SetActive(false);
        aniUI = new AniUIOpen01();
        aniUI.Initialize(go_black, n_toColor, go_lightBG, v3_bgFrom, v3_bgTo, v2_sizeFrom, v2_sizeTo, go_Mask, go_closeButton);
        aniUI.OpenAni(delegate (object[] o) { }, new object[0]);

    }
    /// <summary>
    /// Entries in itemList are reused by index, and a new one is cloned only when a row has no
    /// entry yet; entries past confList.Count are left as they are.
    /// </summary>
    public void InitializeItems()
    {
        for(int i = 0; i < confList.Count; i ++)
        {
            DiamondShopItem cs_item = null;
            if(i > itemList.Count -1)
            {
                // The template is made inactive first so it stays hidden, and each clone is then
                // turned on.
                itemPrefab.SetActive(false);
                GameObject temp = GameObject.Instantiate<GameObject>(itemPrefab);
                temp.SetActive(true);
                temp.transform.SetParent(itemParent.transform);
                cs_item = temp.GetComponent<DiamondShopItem>();
                // New entries start with their selection highlight off.
                cs_item.go_bgChoose.SetActive(false);
                itemList.Add(cs_item);
            }
            else
            {
                cs_item = itemList[i];
            }
            cs_item.Initialize(confList[i]);
        }
    }


}
