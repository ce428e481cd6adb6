/*
 * Builds and reuses the skin and trail item lists from config data, tracks which item of each kind
 * is selected, and swaps the previewed player object as the skin changes. Initialize must run
 * first to load both config lists. CreateRoleChangeItems then creates or refreshes the items, and
 * the ChooseItem overloads apply a selection, saving it only when the item is unlocked. The lookup
 * methods let the window reselect the saved skin and trail when it opens.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleChangeScrollViewControl : MonoBehaviour
{
    public GameObject skinItemPrefab;
    public GameObject skinItemParent;
    public GameObject trailItemPrefab;
    public GameObject trailItemParent;
    public RectTransform parentMask;
    private List<PlayerSkinInfoConfig> skinConfigLists;
    private List<PlayerTrailInfoConfig> trailConfigLists;
    private GameObject playerRole;
    private RoleChangeWindow win;
    [HideInInspector]
    public RoleChangeItem currentChooseSkinItem;
    [HideInInspector]
    public GameObject playerObj;
    private TrailChangeItem currentChooseTrailItem;
    private List<RoleChangeItem> skinItemLists = new List<RoleChangeItem>();
    private List<TrailChangeItem> trailItemLists = new List<TrailChangeItem>();

    public void Initialize(RoleChangeWindow win)
    {
        this.win = win;
        skinConfigLists = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        trailConfigLists = ConfigDataManager.GetConfig<PlayerTrailInfoConfig>();
    }
    public void SaveLookUnlockRecord()
    {
        // Records as unlocked every star-type skin whose unlockNumber is at or below the
        // TraditionalForest star count.
        for (int i = 0; i < skinConfigLists.Count; i++)
        {
            int starNumber = UserData.playerLevelData.GetPlayerHaveStarNumber(LevelMapType.TraditionalForest);
            if (starNumber >= skinConfigLists[i].unlockNumber && skinConfigLists[i].unlockCoinType == "star")
            {
                Singleton<PlayerPartUnlockDataController>.Instance.Unlock(PlayerPartType.RoleSkin, skinConfigLists[i].id);
            }
        }
    }
    public void CreateRoleChangeItems()
    {
        for (int i = 0; i < skinConfigLists.Count; i++)
        {
            RoleChangeItem item = null;
            // Items are pooled by index: with 3 existing items and 5 configs, indices 0 to 2 are
            // reused and 3 and 4 are instantiated, so a later call only re-initializes them.
            if (i > skinItemLists.Count - 1)
            {
                GameObject obj = Instantiate(skinItemPrefab);
                obj.transform.SetParent(skinItemParent.transform);
                obj.SetActive(true);
                item = obj.transform.GetComponent<RoleChangeItem>();
                skinItemLists.Add(item);
                // Each new item's particle mask is pointed at the shared parentMask; a missing
                // mask is logged and the item is still used.
                particalMask mask = item.gameObject.GetComponentInChildren<particalMask>();
                if (mask)
                    mask.parentMask = parentMask;
                else
                    Debug.LogError("particalMask is null");
            }
            else
            {
                item = skinItemLists[i];
            }
            item.Initialize(win, skinConfigLists[i]);
        }
        for (int i = 0; i < trailConfigLists.Count; i++)
        {
            TrailChangeItem item = null;
            if (i > trailItemLists.Count - 1)
            {
                GameObject obj = Instantiate(trailItemPrefab);
                obj.transform.SetParent(trailItemParent.transform);
                obj.SetActive(true);
                item = obj.transform.GetComponent<TrailChangeItem>();
                trailItemLists.Add(item);
                particalMask mask = item.gameObject.GetComponentInChildren<particalMask>();
                if (mask)
                    mask.parentMask = parentMask;
                else
                    Debug.LogError("particalMask is null");
            }
            else
            {
                item = trailItemLists[i];
            }
            item.Initialize(win, trailConfigLists[i]);
        }
    }
    public void ChooseItem(RoleChangeItem item)
    {
        if (item == null)
            return;
        if (currentChooseSkinItem != null)
            currentChooseSkinItem.CancelChooseThisItem(item.isLock);
        item.ChooseThisItem(!item.isLock);
        if (!item.isLock)
        {
            currentChooseSkinItem = item;
            UserData.characterID = item.infoConfig.id;
        }
        if (playerObj)
            Destroy(playerObj);
        // The preview is rebuilt from the skin id with the unlock flag, then placed at a fixed
        // position.
        playerObj = MultiplayerObjectManager.ChangePlayerObject(item.infoConfig.id, !item.isLock);
        playerObj.transform.position = new Vector3(2314f, 519f, 0f);
    }
    public void ChooseItem(TrailChangeItem item)
    {
        if (currentChooseTrailItem != null)
            currentChooseTrailItem.CancelChooseThisItem(item.isLock);
        item.ChooseThisItem(!item.isLock);
        Player player = playerObj.GetComponentInChildren<Player>();
        int trailID = item.infoConfig.id;
        // Trail ids below 10 are zero-padded, so 7 becomes 07 while 12 stays 12.
        player.ChangeTrail(trailID < 10 ? "0" + trailID : trailID.ToString());
        if (!item.isLock)
        {
            currentChooseTrailItem = item;
            PlayerPrefs.SetInt("useTrailID", trailID);
        }
    }
    public RoleChangeItem GetRoleChangeItemByPlayerID(int playerID)
    {
        // The config is found by matching its id field against the id as text, then the item
        // holding that config id is returned, or null when none matches.
        PlayerSkinInfoConfig config = GALMETOR.Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(skinConfigLists, "id", playerID.ToString());
        foreach (RoleChangeItem item in skinItemLists)
        {
            if (item.infoConfig.id == config.id)
                return item;
        }
        return null;
    }
    public TrailChangeItem GetTrailChangeItemByID(int id)
    {
        foreach (TrailChangeItem item in trailItemLists)
        {
            if (item.infoConfig.id == id)
                return item;
        }
        return null;
    }
}
