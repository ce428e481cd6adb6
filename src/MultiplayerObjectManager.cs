/*
 * Creates and caches player objects per skin ID in a static dictionary, with the chosen ID stored
 * in PlayerPrefs under playerID, defaulting to 0. GetPlayerObject builds an instance from the skin
 * config's prefab path, and ChangePlayerObject swaps the current player for another skin while
 * keeping its position.
 */
using UnityEngine;
using System.Collections.Generic;
using GALMETOR;

public class MultiplayerObjectManager
{

    static Dictionary<int, GameObject> playerDic = new Dictionary<int, GameObject>();

    public static GameObject GetPlayerObject()
    {
        return GetPlayerObject(GetSavePlayerID(), true);
    }
    public static GameObject GetPlayerObject(int playerID, bool isSave = true)
    {
        // With isSave false, the cache is neither read nor written, so each call creates a new
        // instance that the caller must manage.
        if (isSave && playerDic.ContainsKey(playerID))
        {
            return playerDic[playerID];
        }
        List<PlayerSkinInfoConfig> _configData = ConfigDataManager.GetConfig<PlayerSkinInfoConfig>();
        PlayerSkinInfoConfig _config = GALMETOR.Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(_configData, "id", playerID.ToString());
        int _saveID = playerID;
        // An unknown ID falls back to config 0 and names the object Player0, but the object is
        // still cached under the requested ID.
        if (_config == null)
        {
            _config = GALMETOR.Utils.GetItemFromFieldValue<PlayerSkinInfoConfig>(_configData, "id", "0");
            Debug.LogError("don't have player config ： id：" + playerID);
            playerID = 0;
        }
        GameObject _playerObj = GetInstanceObject.GetInstance(null, "Player" + playerID, _config.prefabPath);
        if (isSave)
        {
            playerDic.Add(_saveID, _playerObj);
        }
        return _playerObj;
    }
    public static int GetSavePlayerID()
    {
        return PlayerPrefs.GetInt("playerID", 0);
    }
    public static void SaveUsePlayerID(int playerID)
    {
        PlayerPrefs.SetInt("playerID", playerID);
    }
    public static void DestoryPlayer(int playerID)
    {
        if (playerDic.ContainsKey(playerID))
        {
            GameObject.Destroy(playerDic[playerID]);
            playerDic.Remove(playerID);
        }
    }
    public static GameObject ChangePlayerObject(int playerID, bool isSave = true)
    {
        GameObject oldPlayer = GetPlayerObject();
        Vector3 currentPos = oldPlayer.transform.position;
        // The old object is destroyed before the new one is built; its position was copied first.
        DestoryPlayer(GetSavePlayerID());
        if (isSave)
        {
            SaveUsePlayerID(playerID);
        }
        GameObject newPlayer = GetPlayerObject(playerID, isSave);
        newPlayer.transform.position = currentPos;
        // reset runs only after the new object has been placed at the old position.
        newPlayer.GetComponentInChildren<Player>().reset();
        return newPlayer;
    }

}
