/*
 * Renders one diamond store offer from its config and passes clicks to the owning store window.
 * The icon loads asynchronously. The price shows the config currency and cost at once, then the
 * store-provided price string replaces it when GetGoodsInfo answers.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondShopItem : MonoBehaviour {

    public Text T_goodsNum;
    public Image I_goodsIcon;
    public Text T_price;
    public GameObject go_bgChoose;
    public DiamondStoreConfig configList;
    public DiamondStoreWindow cs_DiamondStore;
    public bool hasInitializePriceInfo;

    public void Initialize(DiamondStoreConfig config)
    {
        configList = config;
        
        ResourcesManager.Instance.LoadResourcesDataAsync(configList.iconPath, (data) =>
        {
            // When loading yields no data, the icon keeps whatever sprite it had. Otherwise a
            // sprite is built from the whole texture with a centered pivot.
            if (data.MemoryData != null)
            {
                var tex = (Texture2D)data.MemoryData;
                I_goodsIcon.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                I_goodsIcon.SetNativeSize();
            }
        });
        
        T_goodsNum.text = "+" + configList.goodsNumber;
        T_price.text = configList.currency + " " + configList.costNum;

        IABPayManager.GetGoodsInfo(configList.id, (goodid, price) =>
        {
            T_price.text = price;    
        });
    }

    public void Button_choose()
    {
		AudioManager.Instance.PlaySFX ("button");
		// Selection state is left to the store window, which receives this item.
		cs_DiamondStore.Item_Choose(this);
    }

    

    
}
