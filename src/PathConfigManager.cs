/*
 * Builds resource paths from the Config constants. Map and protocol files get a folder prefix and
 * a .json suffix, and player data gets an underscore and the player id. The sprite and background
 * getters return their folders unchanged.
 */
using UnityEngine;

public class PathConfigManager
{
    public static string GetMapJsonFileResourcePath()
    {
        return Config.mapJsonFileResourcePath + "/" + Config.mapJsonFileName + ".json";
    }

    public static string GetPlayerMapLevelDataJsonFilePath(string playerID)
    {
        // For player id 42 this gives Loacal/playerMapLevelData_42, with no extension.
        return Config.playerMapLevelDataPath + "_" + playerID;
    }

    public static string GetmapSpritesResourcePath()
    {
        return Config.mapSpritesResourcePath;
    }

    public static string GetMapBackGroundSpriteResourcePath()
    {
        return Config.mapBackGroundSpritesResourcePath;
    }

    public static string GetMapBackGroundPrefabsResourcePath()
    {
        return Config.mapBackGroundPrefabsResourcePath;
    }

    public static string GetMapSetingJsonFileResourcePath(string jsonFileName)
    {
        // For MapSettingJsonFile this gives MapData/MapJsonFile/MapSettingJsonFile.json.
        return Config.mapJsonFileResourcePath + "/" + jsonFileName + ".json";
    }

    public static string GetProtocolConfigsJsonFileResourcePath()
    {
        return Config.configsJsonFileResourcePath + "/" + Config.protocolConfigJsonFileName + ".json";
    }
}
