/*
 * Static per-session game state shared by all callers, with no reset of its own: values stay until
 * something overwrites them. A few setters broadcast GlobalEvent updates so listeners can refresh.
 * HighScore sends its event only when the value actually changes. MaxDistance and GetCoinNum send
 * theirs on every assignment, even when the value is the same. All other members are plain
 * storage.
 */
using GALMETOR;
using UnityEngine;

public static class GameRuntimeData
{

    static int highScore = 0;
    public static int HighScore
    {
        get { return GameRuntimeData.highScore; }
        set
        {
            // The equality guard means assigning the same score again sends no UpdatePlayerScore
            // event.
            if (GameRuntimeData.highScore != value)
            {
                GameRuntimeData.highScore = value;
                GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerScore, GameRuntimeData.highScore);
            }
        }
    }

    static float timeCost;
    public static float TimeCost
    {
        get { return GameRuntimeData.timeCost; }
        set
        {
            GameRuntimeData.timeCost = value;
        }
    }

    static float maxDistance;
    public static float MaxDistance
    {
        get { return GameRuntimeData.maxDistance; }
        set
        {
            GameRuntimeData.maxDistance = value;
            // Unlike HighScore, this sends an event on every assignment, including repeats of the
            // same value.
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerDistance, GameRuntimeData.maxDistance);
        }
    }

    static int getCoinNum;
    /// <summary>
    /// 游戏内吃到金币数量
    /// </summary>
    public static int GetCoinNum
    {
        get { return GameRuntimeData.getCoinNum; }
        set
        {
            GameRuntimeData.getCoinNum = value;
            // Sends an event on every assignment, so incrementing by one per coin sends one event
            // per coin.
            GlobalEvent.DispatchEvent(EventEnum.UpdatePlayerCoins, GameRuntimeData.getCoinNum);
        }
    }

    static int getDiamondNum;
    /// <summary>
    /// 游戏内吃到钻石数量
    /// </summary>
    public static int GetDiamondNum
    {
        get { return GameRuntimeData.getDiamondNum; }
        set
        {
            GameRuntimeData.getDiamondNum = value;
        }
    }

    static int madRunAward;
    /// <summary>
    /// 狂奔奖励
    /// </summary>
    public static int MadRunAward
    {
        get { return GameRuntimeData.madRunAward; }
        set
        {
            GameRuntimeData.madRunAward = value;
        }
    }


    /// <summary>
    /// 当前地图数据
    /// </summary>
    public static LevelMapModelInfo levelMapModelInfo;
    /// <summary>
    /// 当前地图评分
    /// </summary>
    public static LevelData levalResultData;
    /// <summary>
    /// 此关最高积分玩家
    /// </summary>
    public static LevelHighScorePlayer levelHighScorePlayer;

    /// <summary>
    /// 是否检查高度是否达到解锁关卡条件 
    /// </summary>
    public static bool isCheckHeightResult;

    /// <summary>
    /// 3星奖励钻石
    /// </summary>
    public static int getTopAwardDiamond;

    /// <summary>
    /// 解锁地图奖励金币
    /// </summary>
    public static LevelData levalShowUnlockFXData;

    /// <summary>
    /// 解锁条件物品
    /// </summary>
    public static UnlockCondition unlockItem;

    /// <summary>
    /// 游戏内复活次数
    /// </summary>
    public static int resurgenceTimesInGame;

    /// <summary>
    /// 数据眼看广告失败
    /// </summary>
    public static bool dataEyeLastDie;

    /// <summary>
    /// 时间到
    /// </summary>
    public static bool isTimeOut;

    /// <summary>
    /// 标记进入游戏玩法模式
    /// </summary>
    public static LevelMapType levelMapType;
    /// <summary>
    /// Plain static fields with no event, so nothing is notified when they change.
    /// </summary>
    public static float MadRunEnergy = 0;	//		疯跑能量
    public static bool IsMadRun;	//是否解锁疯跑
    public static float MadRunLastTime;	//疯跑持续时间

    /// <summary>
    /// 记录是否第一次结算三颗星
    /// </summary>
    public static bool isCaculateFirst3Star;

    /// <summary>
    /// 玩剧情模式次数
    /// </summary>
    public static int playEndlessNum;

    /// <summary>
    /// 玩冒险模式次数
    /// </summary>
    public static int playLevelNum;

    /// <summary>
    /// 玩PVP模式次数
    /// </summary>
    public static int playPVPNum;

    /// <summary>
    /// 是否在PVP界面播放广告判定
    /// </summary>
    public static bool PlayADInPVP;

    public static bool isInitSuperSDKSuccess = false;
}
