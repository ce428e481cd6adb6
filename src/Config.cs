//配置常量静态类
public class Config
{
    public const string IOS_AppID = "";//如果是IOS使用这个key

    /// <summary>
    /// Folder that PathConfigManager joins with a map file name and .json to build map paths.
    /// </summary>
    public static string mapJsonFileResourcePath = "MapData/MapJsonFile";

    public static string mapJsonFileName = "MapJsonFile";
    public static string mapLevelJsonFileName = "MapLevelJsonFile";
    public static string mapSettingJsonFileName = "MapSettingJsonFile";
    public static string mapLevelSettingJsonFileName = "MapLevelSettingJsonFile";

    public static string mapSpritesResourcePath = "_res/sprite/scenes";

    public static string mapBackGroundSpritesResourcePath = "_res/sprite/MapBackGround";

    public static string mapBackGroundPrefabsResourcePath = "Prefabs/MapBackGround";

    /// <summary>
    /// Joined with protocolConfigJsonFileName by PathConfigManager.
    /// </summary>
    public static string configsJsonFileResourcePath = "Configs";

    public static string protocolConfigJsonFileName = "protocolConfig";

    /// <summary>
    /// PathConfigManager appends an underscore and the player id to this prefix, so each player
    /// gets a separate file.
    /// </summary>
    public static string playerMapLevelDataPath = "Loacal/playerMapLevelData";

    public static string versionFileName = "versionInfo.txt";

    public static string MD5InfoDataFileName = "MD5Data.txt";//校验数据文件名称 
}
