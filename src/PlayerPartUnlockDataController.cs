/*
 * Keeps which head icons, skins and trails are unlocked, each kind as a list of ids in PlayerPrefs.
 * Parts whose config asks for nothing ("none") are unlocked from the start. MergeDataAndSend joins the
 * server's list into the local one and sends the server the parts unlocked here that it lacks, at no cost.
 */
using System;
using System.Collections.Generic;
using GALMETOR;
using UnityEngine;

public class PlayerPartUnlockDataController
{
    Dictionary<PlayerPartType, List<int>> unlocks = new Dictionary<PlayerPartType, List<int>>();

    public void Initialize()
    {
        foreach (PlayerPartType type in Enum.GetValues(typeof(PlayerPartType)))
        {
            unlocks[type] = new List<int>();
            foreach (string id in PlayerPrefs.GetString("UnlockRecord_" + type, string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                unlocks[type].Add(int.Parse(id));
            }
        }
        foreach (PlayerHeadIconConfig conf in ConfigDataManager.GetConfig<PlayerHeadIconConfig>())
        {
            if (conf.unlockCoinType == "none") Unlock(PlayerPartType.HeadIcon, conf.id);
        }
        foreach (PlayerSkinInfoConfig conf in ConfigDataManager.GetConfig<PlayerSkinInfoConfig>())
        {
            if (conf.unlockCoinType == "none") Unlock(PlayerPartType.RoleSkin, conf.id);
        }
        foreach (PlayerTrailInfoConfig conf in ConfigDataManager.GetConfig<PlayerTrailInfoConfig>())
        {
            if (conf.unlockCoinType == "none") Unlock(PlayerPartType.TrailEffect, conf.id);
        }
    }

    public bool IsUnlock(PlayerPartType type, int id)
    {
        return unlocks[type].Contains(id);
    }

    public void Unlock(PlayerPartType type, int id)
    {
        if (IsUnlock(type, id))
        {
            return;
        }
        unlocks[type].Add(id);
        PlayerPrefs.SetString("UnlockRecord_" + type, string.Join(",", unlocks[type]));
    }

    public void MergeDataAndSend(PlayerPartType type, List<RecordData> datas)
    {
        List<int> localOnly = new List<int>(unlocks[type]);
        foreach (RecordData data in datas)
        {
            Unlock(type, data.id);
            localOnly.Remove(data.id);
        }
        foreach (int id in localOnly)
        {
            if (type == PlayerPartType.HeadIcon)
                NetworkManager.Instance.GetMessageController<PlayerHeadIconNet>().UnlockHeadIconAction(id, 0, 0);
            else if (type == PlayerPartType.RoleSkin)
                NetworkManager.Instance.GetMessageController<RoleChangeNet>().UnlockRoleAction(id, 0, 0);
            else
                NetworkManager.Instance.GetMessageController<TrailChangeNet>().UnlockTrailAction(id, 0, 0);
        }
    }
}
