/// <summary>
/// Holds the game state and line stretch enums, plus fixed string codes of the form xx_01.
/// </summary>
public class GameEnum
{
    public enum gameState
    {
        mainMenu,
        singleGame,
        multiGame
    }

    public enum lineState
    {
        shrink,//收缩
        Extend,//拉伸
        none
    }

    public static string zhanLi = "zl_01";
    public static string zhongBai = "zb_01";
    public static string fanGun = "fg_01";
    public static string zhuanShen = "zs_01";
    public static string xiaLuo = "xl_01";
    public static string qiShen = "qs_01";
    public static string yunXuan = "yx_01";
    public static string chongSheng = "cs_01";
    public static string poLie = "pl_01";

}
