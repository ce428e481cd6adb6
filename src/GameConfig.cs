/*
 * Fixed tuning values for the runner: camera offset and sizes, map load distances, frenzy limits
 * and combo pitch steps.
 */
using UnityEngine;


//配置常量静态类
public class GameConfig
{
    public static Vector3 playerCameraSkewing = new Vector3(200, 0, 0);//修改水平视野方向以下距离

    public const int InitMapDifficultyLevel = -1;//关卡初始生成的难度映射配置文件key值  -1代表使用Map表里面的默认值

    public const int monsterCountDownTime = 10;//倒计时消息显示的时间
    public const float mapLoadDistance = 1200;//地图预加载距离
    /// <summary>
    /// Kept larger than mapLoadDistance (8000 against 1200).
    /// </summary>
    public const float mapUnLoadDistance = 8000;//地图卸载距离
    public const float MadRunEnergyMax = 8000;//最大疯狂值
    public const float MaxMonsterDistance = 2000;//最大怪物距离 
    public const float madRunMaxTime = 20;//疯狂模式最大持续时间
    public const float SFXPitchClearCD = 1;//SFX变调效果 Combo重置CD
    /// <summary>
    /// Each combo adds 0.1, so three combos raise the pitch by 0.3.
    /// </summary>
    public const float SFXPitchAddPerCombo = 0.1f;//SFX变调效果 每次Combo累加值
    public const float normalRunCameraSize = 320;//正常跑镜头大小
    public const float madRunCameraSize = 580;//疯狂跑镜头大小
}
