/*
 * Holds the state of the diamond store window: the item count above which the list scrolls, the
 * prefab and parent used to build list entries, the cached entry components reused between
 * refreshes, the config rows, and the start and end values for the opening animation.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;
using LitJson;

public partial class DiamondStoreWindow
{
    /// <summary>
    /// The list scrolls only when there are more config rows than this.
    /// </summary>
    private const int n_itemNum = 4;

    public GameObject ui_BuyButton;
    public GameObject itemPrefab;
    public GameObject itemParent;
    public UnityEngine.UI.ScrollRect ScrollView;
    // 钻石商店配置表数据
    private List<DiamondShopItem> itemList = new List<DiamondShopItem>();
    public List<DiamondStoreConfig> confList;

    [HideInInspector]
    public DiamondShopItem go_nowChooseItem;
    public GameObject go_ButtonOK;

    
    //UI动态打开
    private AniUIOpen01 aniUI;
    private float n_toColor = 1;
    public GameObject go_black;
    public GameObject go_lightBG;
    public GameObject go_Mask;
    public GameObject go_closeButton;
    /// <summary>
    /// The background slides in from x 1300 to x 0 during the opening animation.
    /// </summary>
    private Vector3 v3_bgFrom = new Vector3(1300, 59, 0);
    private Vector3 v3_bgTo = new Vector3(0, 59, 0);
    /// <summary>
    /// Declared as Vector3 but set from a Vector2, so z is 0.
    /// </summary>
    private Vector3 v2_sizeFrom = new Vector2(202, -635);
    private Vector3 v2_sizeTo = new Vector2(202, -322);

}
