/*
 * Debugging aid for replays, driven from on-screen buttons. Update can record the player's local
 * position every frame, either as a live trace or while a replay runs. OnGUI toggles these modes
 * and fetches the operation records from PlayerbackService when a replay view starts or ends.
 * OnDrawGizmos then draws the operation points in green, the recorded trace in yellow and the
 * replay trace in red, with each local position mapped through this object's transform. The
 * serializable record types here are the per-frame data that replays are built from.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using LitJson;

/// <summary>
/// One recorded player action: the time, position, angle and speed, and the operation type, which
/// defaults to Shoot.
/// </summary>
[Serializable]
public class OperationRecord
{
    public float currentTime;
    public Vector3 pos;
    public Vector3 angle;
    public Vector3 speed;
    public OperaType operaType = OperaType.Shoot;
}
/// <summary>
/// One recorded monster state change, with its time, state, state duration and a single float
/// position.
/// </summary>
[Serializable]
public class MonsterRecord
{
    public float currentTime;
    public MonsterState state;
    public float stateTime;
    public float monsterPos;
}
/// <summary>
/// Describes the level a recording was made on.
/// </summary>
[Serializable]
public class MapRecord
{
    public int DifficultyLevel; //当前难度等级，1表示难度最低
    public int mapID;   //当前关卡
    public GameModel gameModel; //游戏模式 挑战模式和无尽模式
}

public class PlayBackTest : MonoBehaviour
{

    private GameObject player;

    public bool isRecordPlayerPos = false;
    public bool isShowOperationRecord = false;
    /// <summary>
    /// Filled from PlayerbackService when a replay view is started or ended, and drawn as green
    /// gizmos.
    /// </summary>
    List<OperationRecord> operationRecords;
   
    public bool isShowPlayerPos = false;
    List<Vector3> playerPos;
    public bool isShowPlayBack = false;
    List<Vector3> playBackPos;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (isRecordPlayerPos)
        {
            if (playerPos == null)
            {
                playerPos = new List<Vector3>();
            }

            if (player == null)
            {
                // The player object is looked up once and cached after that.
                player = GameLogicManager.instance.Player.gameObject;
            }
            // One sample per rendered frame, so the trace density depends on frame rate.
            playerPos.Add(player.transform.localPosition);
        }

        // Captures the player's actual path during a replay, so it can be drawn against the
        // recorded path.
        if (isShowPlayBack)
        {
            if (playBackPos == null)
            {
                playBackPos = new List<Vector3>();
            }

            if (player == null)
            {
                player = GameLogicManager.instance.Player.gameObject;
            }
            playBackPos.Add(player.transform.localPosition);
        }
    }

    void OnGUI()
    {
        if (!isShowPlayBack)
        {
            if (GUILayout.Button("start playerBack"))
            {
                isShowPlayBack = true;
                isShowOperationRecord = true;
                // Fetches the recorded operations at the moment the replay view starts, so their
                // positions can be drawn.
                operationRecords = PlayerbackService.getInstance().getOperationRecords();
            }
        }
        else
        {
            if (GUILayout.Button("end playerBack"))
            {
                isShowPlayBack = false;
                isShowOperationRecord = false;

                operationRecords = PlayerbackService.getInstance().getOperationRecords();
            }
        }

        if (isRecordPlayerPos)
        {
            if (GUILayout.Button("end record player pos"))
            {
                isRecordPlayerPos = !isRecordPlayerPos;
            }
        }
        else
        {
            if (GUILayout.Button("star record player pos"))
            {
                isRecordPlayerPos = !isRecordPlayerPos;
            }
        }

        if (GUILayout.Button("clear player pos"))
        {
            playerPos?.Clear();
        }

        if (GUILayout.Button("clear playerBack pos"))
        {
            playBackPos?.Clear();
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        if (isShowOperationRecord && operationRecords != null)
        {
            for (int i = 0; i < operationRecords.Count; i++)
            {
                // Each operation is drawn as a sphere of radius 20, and a line joins it to the
                // previous one.
                Gizmos.DrawSphere(convert2World(operationRecords[i].pos), 20);
                if (i != 0)
                {
                    Gizmos.DrawLine(convert2World(operationRecords[i - 1].pos), convert2World(operationRecords[i].pos));
                }
            }
        }

        Gizmos.color = Color.yellow;
        if (playerPos != null)
        {
            for (int i = 0; i < playerPos.Count; i++)
            {
                if (i != 0)
                {
                    // A trace is drawn as line segments between consecutive samples, so a single
                    // sample draws nothing.
                    Gizmos.DrawLine(convert2World(playerPos[i - 1]), convert2World(playerPos[i]));
                }
            }
        }

        Gizmos.color = Color.red;
        if (playBackPos != null)
        {
            for (int i = 0; i < playBackPos.Count; i++)
            {
                if (i != 0)
                {
                    Gizmos.DrawLine(convert2World(playBackPos[i - 1]), convert2World(playBackPos[i]));
                }
            }
        }
    }

    Vector3 convert2World(Vector3 src)
    {
        // The samples are local positions, so they are drawn in this component's own transform
        // space.
        return this.transform.TransformPoint(src);
    }
}
