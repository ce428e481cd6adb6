/*
 * Replays a recorded demo run on the attached Player, moving it and firing its actions at the
 * recorded times while showing on-screen button hints. Init places and resets the player and loads
 * a JSON list of timed operation records, and StartAnim then starts the clock. Each frame, Update
 * first eases the player toward the pose of the record due within aheadSyncTime, then runs every
 * record whose time has come. loadOperationRecordIndex is the shared cursor: the look-ahead only
 * peeks at it, while playerRecord consumes it and moves it on. Init must run before StartAnim,
 * because the player reference and the records come from it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 记录试玩动画
/// </summary>
public class playerGuideService : MonoBehaviour
{
    Player player;

    /// <summary>
    /// Replaced by Init. The records must be in ascending currentTime order, because the cursor
    /// only moves forward and stops at the first record that is not yet due.
    /// </summary>
    public List<OperationRecord> operationRecords = new List<OperationRecord>();

    public static playerGuideService instance;

    /// <summary>
    /// 开放状态
    /// </summary>
    bool isStart;

    /// <summary>
    /// 当前时间
    /// </summary>
    float currentTimer;

    /// <summary>
    /// 记录文件名
    /// </summary>
    public string recordFileName = "recordData";

    /// <summary>
    /// 动作次数
    /// </summary>
    public int pauseCount = 3;

    /// <summary>
    /// 物理预同步
    /// </summary>
    /// 
    float aheadSyncTime = 0.15f;

    OperationRecord or;

    /// <summary>
    /// Gap between the look-ahead record's time and the clock when that record was first seen; it
    /// is the denominator of the interpolation fraction.
    /// </summary>
    float aheadTimeSpace;

    /// <summary>
    /// Index of the next record not yet run. It is rewound to 0 by Init, StartAnim and EndAnim.
    /// </summary>
    int loadOperationRecordIndex;

    /// <summary>
    /// Record currently being interpolated toward. It is compared by reference, so a change of
    /// cursor or a newly peeked record restarts the interpolation.
    /// </summary>
    OperationRecord aheadOR;

    /// <summary>
    /// Player position captured when aheadOR changes; it is the fixed start point of the position
    /// lerp.
    /// </summary>
    Vector3 oldPos;

    Vector3 oldSpeed;


    void Start()
    {
        instance = this;
    }

    public void Init()
    {
        transform.root.position = new Vector3(600, 690);
        player = GetComponent<Player>();
        player.isGuide = true;
        // In mission mode the player starts from the map's mission start position; otherwise reset
        // uses its own default.
        if (GameLogicManager.instance.currentGameModel == GameModel.missionModel)
        {
            player.reset(MapManager.instance.getMissionStartPos());
        }
        else
        {
            player.reset();
        }
        // The file must hold a top-level object with an "operationRecord" array. If it does not,
        // the `as` cast gives null or the key lookup throws.
        string recordText = ResourcesManager.LoadTextFile("GuideData/" + recordFileName + ".txt", ResourcesManager.Instance.ResType);
        Dictionary<string, object> recordData = GALMETOR.MiniJSON.Json.Deserialize(recordText) as Dictionary<string, object>;
        operationRecords = GALMETOR.Utils.ListJsonToListData<OperationRecord>(recordData["operationRecord"] as List<object>);
        loadOperationRecordIndex = 0;
    }


    public void StartAnim()
    {
        isStart = true;
        currentTimer = 0;
        loadOperationRecordIndex = 0;
        // Map 0 gets 4, and every other map gets 0. showButton decrements before it checks, so
        // with 4 the first three records send hints with the last argument true, and the fourth
        // and later send false.
        if(GameRuntimeData.levelMapModelInfo.mapID == 0)
        {
            pauseCount = 4;  
        }
        else
        {
            pauseCount = 0;   
        }    
    }

    public void EndAnim()
    {
        isStart = false;
        currentTimer = 0;
        loadOperationRecordIndex = 0;
    }

    void Update()
    {
        if (isStart)
        {
            // aheadSync runs before playerRecord, so the look-ahead peeks at the cursor before
            // this frame's due records are consumed and it moves on.
            currentTimer += Time.deltaTime;
            aheadSync();
            playerRecord();
        }
    }

    public void playerRecord()
    {
        // A loop rather than one call, so all records that fall due within one long frame still
        // fire, in order.
        while ((or = loadOneOperationRecord(currentTimer)) != null)
        {
            showButton(or);
            syncState(or);
            switch (or.operaType)
            {
                case OperaType.Shoot:
                    player.Shoot();
                    break;
                case OperaType.Shoot_left:
                    player.Shoot_left();
                    break;
                case OperaType.Break:
                    player.Break();
                    break;
                case OperaType.shrink:
                    player.shrink();
                    break;
                case OperaType.Extend:
                    player.Extend();
                    break;
                case OperaType.stay:
                    player.unExtend();
                    break;
                case OperaType.swingLeft:
                    player.swing(lineForceDir.left);
                    break;
                case OperaType.swingRight:
                    player.swing(lineForceDir.right);
                    break;
                case OperaType.swingStop:
                    player.swing(lineForceDir.stop);
                    break;
                case OperaType.resurgence:
                    player.setResurgence();
                    break;
                case OperaType.gameOver:
                    GameLogicManager.instance.PlayerDie();
                    break;
                case OperaType.playerDie:
                    player.setDie();
                    break;
            }
        }
    }

    void syncState(OperationRecord or)
    {
        // Records that run more than 1 second away from the clock keep the player's current
        // velocity. For example, after a 1.2 s hitch, overdue records do not overwrite it.
        if (Mathf.Abs(or.currentTime - currentTimer) > 1)
        {
            return;
        }
        player.rigidBody2D.velocity = or.speed;
    }

    /// <summary>
    /// Consumes a record when its time has passed or when it is less than half a frame ahead. With
    /// deltaTime 0.016 and clock 2.000, a record at 2.007 (0.007 &lt; 0.008) fires now instead of
    /// one frame late.
    /// </summary>
    public OperationRecord loadOneOperationRecord(float currentTime)
    {
        if (operationRecords.Count <= loadOperationRecordIndex)
        {
            return null;
        }
        if (operationRecords[loadOperationRecordIndex].currentTime <= currentTime
            || operationRecords[loadOperationRecordIndex].currentTime - currentTime < Time.deltaTime / 2)
        {
            return operationRecords[loadOperationRecordIndex++];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Peeks without advancing the cursor and has no half-frame tolerance; aheadSync uses it only
    /// to find what comes next.
    /// </summary>
    public OperationRecord loadOneOperationRecordBYAhead(float currentTime)
    {
        if (operationRecords.Count <= loadOperationRecordIndex)
        {
            return null;
        }
        if (operationRecords[loadOperationRecordIndex].currentTime <= currentTime)
        {
            return operationRecords[loadOperationRecordIndex];
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Every record decrements pauseCount, including swing, resurgence and death records that send
    /// no hint. Hint records send one or two GuideCommand events, each with a number from 0 to 3
    /// and a true/false flag.
    /// </summary>
    public void showButton(OperationRecord operation)
    {
        if (pauseCount > 0)
        {
            pauseCount--;
        }
        switch (operation.operaType)
        {
            case OperaType.Shoot:
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 3, true, pauseCount > 0);
                break;
            case OperaType.Shoot_left:
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 2, true, pauseCount > 0);
                break;
            case OperaType.Break:
                // Break sends false for 2 and 3, the same numbers that Shoot_left and Shoot send
                // with true.
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 2, false, pauseCount > 0);
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 3, false, pauseCount > 0);
                break;
            case OperaType.Extend:
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 1, true, pauseCount > 0);
                break;
            case OperaType.shrink:
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 3, true, pauseCount > 0);
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 0, true, pauseCount > 0);
                break;
            case OperaType.stay:
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 0, false, pauseCount > 0);
                GlobalEvent.DispatchEvent(EventEnum.GuideCommand, 1, false, pauseCount > 0);
                break;
            default:
                break;
        }
    }

    void aheadSync()
    {
        // The look-ahead window is the clock plus aheadSyncTime (0.15 s). A new record seen here
        // captures the start position and the gap once.
        if (loadOneOperationRecordBYAhead(currentTimer + aheadSyncTime) != aheadOR)
        {
            aheadOR = loadOneOperationRecordBYAhead(currentTimer + aheadSyncTime);
            if (aheadOR != null)
            {
                aheadTimeSpace = aheadOR.currentTime - currentTimer;
                oldPos = player.transform.localPosition;
                oldSpeed = player.rigidBody2D.velocity;
            }
        }
        if (aheadOR != null)
        {
            // Fraction of the gap already elapsed. For a record at 5.00 first seen at 4.86 (gap
            // 0.14), at clock 4.93 nextSpace is 0.07 and lrp is 0.5, so the player sits halfway to
            // the recorded position.
            float nextSpace = Mathf.Clamp(aheadTimeSpace - (aheadOR.currentTime - currentTimer), 0, aheadTimeSpace);
            float lrp = nextSpace / aheadTimeSpace;
            // When a record is first seen exactly at its time, the gap is 0 and the fraction is
            // NaN. This check skips that case because nextSpace is then 0.
            if (nextSpace > 0)
            {
                Vector3 pos = Vector3.Lerp(oldPos, aheadOR.pos, lrp);
                // Velocity is set to the displacement applied this frame, so the physics body
                // keeps moving in the direction of the lerp.
                Vector3 speed = pos - player.transform.localPosition;
                player.rigidBody2D.velocity = speed;
                player.transform.localPosition = pos;
                // The angle lerps from the current angle each frame rather than from a captured
                // start, so it converges faster than the position does.
                player.transform.localEulerAngles = Vector3.Lerp(player.transform.localEulerAngles, aheadOR.angle, lrp);
            }
        }
    }
}
