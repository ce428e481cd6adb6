/*
 * Records one play session as four lists (map records, operation records, monster records and
 * props used) and later plays them back through per-list read cursors. startRecord clears the
 * lists and the repeat filters, the add methods append during play, and saveAndUploadRecord packs
 * the lists as JSON together with the character ID. For playback, loadRecord installs saved lists,
 * startPlayRecord rewinds the cursors, and the loadOne methods hand out entries in stored order;
 * the monster and operation readers release an entry only once its recorded time is due. One
 * shared instance is obtained through getInstance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerbackService
{
    private static PlayerbackService instance;
    [SerializeField]
	public int characterID;

    [SerializeField]
    private List<MapRecord> mapRecords = new List<MapRecord>();
    [SerializeField]
    private List<OperationRecord> operationRecords = new List<OperationRecord>();
    [SerializeField]
    private List<MonsterRecord> monsterRecords = new List<MonsterRecord>();
    [SerializeField]
    private List<PropType> propRecords = new List<PropType>();

    /// <summary>
    /// Playback cursors: each points at the next entry to hand out, and startPlayRecord resets all
    /// four to 0.
    /// </summary>
    private int loadMapIndex;
    private int loadMonsterRecordIndex;
    private int loadOperationRecordIndex;
	private int loadPropRecordIndex;
    public PlayerbackService()
    {
    }
    /// <summary>
    /// Creates the shared instance on the first call and returns that same object on every later
    /// call.
    /// </summary>
    public static PlayerbackService getInstance()
    {
        if (instance == null)
        {
            instance = new PlayerbackService();
        }
        return instance;
    }

    /// <summary>
    /// 外部调用初始化
    /// </summary>
    public void startRecord()
    {

        mapRecords = new List<MapRecord>();
        operationRecords = new List<OperationRecord>();
        monsterRecords = new List<MonsterRecord>();
		propRecords = new List<PropType> ();

        // Resetting the last-seen states means a first operation of Break, swingStop or stay
        // counts as a repeat and is not recorded.
        isBreak = OperaType.Break;
        Swing = OperaType.swingStop;
        upDown = OperaType.stay;
        characterID = UserData.characterID;
    }
	/// <summary>
	/// 外部调用load数据
	/// </summary>
	public void loadRecord(List<MapRecord> mapRecords,List<OperationRecord>operationRecords,List<MonsterRecord>monsterRecords,int characterID,List<PropType>l_propRecords)
	{
		// The given lists are stored by reference, so later adds here and changes made by the
		// caller affect the same lists.
		this.mapRecords = mapRecords;
		this.operationRecords = operationRecords;
		this.monsterRecords = monsterRecords;
		this.characterID = characterID;
		propRecords = l_propRecords;
	}

    public Dictionary<string, object> saveAndUploadRecord()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        Debug.Log("operationRecords: " + operationRecords.Count);
        // Each list is turned into JSON by ListDataToJson, while characterID is stored as a plain
        // int.
        dict.Add("mapRecord", GALMETOR.Utils.ListDataToJson<MapRecord>(mapRecords));
        dict.Add("operationRecord", GALMETOR.Utils.ListDataToJson<OperationRecord>(operationRecords));
        dict.Add("monsterRecord", GALMETOR.Utils.ListDataToJson<MonsterRecord>(monsterRecords));
		dict.Add("propRecords", GALMETOR.Utils.ListDataToJson<PropType>(propRecords));
		dict.Add ("characterID", characterID);

        return dict;
    }

    public void addMapRecord(MapRecord mapRecord)
    {
        mapRecords.Add(mapRecord);
    }

    public void addMonsterRecord(MonsterRecord monsterRecord)
    {
        monsterRecords.Add(monsterRecord);
    }

    /// <summary>
    /// time is the value that loadOneMonsterRecord later compares against the playback clock.
    /// </summary>
    public void addMonsterRecord(MonsterState state, float pos, float time)
    {
        MonsterRecord monsterRecord = new MonsterRecord();
        monsterRecord.currentTime = time;
        monsterRecord.state = state;
        monsterRecord.monsterPos = pos;
        monsterRecords.Add(monsterRecord);
    }



    public void addOperationRecord(OperationRecord operationRecord)
    {
        operationRecords.Add(operationRecord);
    }
    /// <summary>
    /// Only a change of state within a group gets recorded, and the record itself is produced by
    /// GameLogicManager.instance.saveState.
    /// </summary>
    public void addOperationRecord(OperaType type)
    {
        if (canRecord(type))
        {
            OperationRecord record = GameLogicManager.instance.saveState(type);
            addOperationRecord(record);
        }
    }

	public void addPropRecord(PropType type)
	{
		propRecords.Add (type);
	}

    /// <summary>
    /// The last recorded state for each of the three groups of operation types; canRecord compares
    /// against these and updates them.
    /// </summary>
    OperaType isBreak = OperaType.Break;
    OperaType Swing = OperaType.swingStop;
    OperaType upDown = OperaType.stay;
    /// <summary>
    /// Types outside the three groups are always recorded; inside a group, a type is recorded only
    /// when it differs from that group's last one. For example, swingLeft, swingLeft, swingStop
    /// records swingLeft and then swingStop.
    /// </summary>
    bool canRecord(OperaType type)
    {
        switch (type)
        {
            case OperaType.Shoot:
            case OperaType.Break:
            case OperaType.Shoot_left:
                return judgeShootOrBreak(type);
            case OperaType.swingRight:
            case OperaType.swingLeft:
            case OperaType.swingStop:
                return judgeSwing(type);
            case OperaType.shrink:
            case OperaType.Extend:
            case OperaType.stay:
                return judgeUpDown(type);

            default:
                return true;
        }
    }

    /// <summary>
    /// Shoot, Shoot_left and Break share one slot, so alternating Shoot and Shoot_left records
    /// every step.
    /// </summary>
    bool judgeShootOrBreak(OperaType type)
    {
        if (type != isBreak)
        {
            isBreak = type;
            return true;
        }
        return false;
    }
    bool judgeSwing(OperaType type)
    {
        if (type == Swing)
        {
            return false;
        }
        else
        {
            Swing = type;
            return true;
        }
    }
    bool judgeUpDown(OperaType type)
    {
        if (type != upDown)
        {
            upDown = type;
            return true;

        }
        return false;


    }

    /// <summary>
    /// 播放操作记录
    /// </summary>
    public void startPlayRecord()
    {
        loadMapIndex = 0;
        loadOperationRecordIndex = 0;
        loadMonsterRecordIndex = 0;
		loadPropRecordIndex = 0;
    }

    public MapRecord loadOneMapRecord()
    {
        if (mapRecords.Count <= loadMapIndex)
        {
            return null;
        }
        // Map records are not time-gated: each call returns the next one, and null once all of
        // them have been used.
        return mapRecords[loadMapIndex++];
    }

    public MonsterRecord loadOneMonsterRecord(float currentTime)
    {
        if (monsterRecords.Count <= loadMonsterRecordIndex)
        {
            return null;
        }
        // Gives at most one due record per call, so several records due at the same time need
        // repeated calls.
        if (monsterRecords[loadMonsterRecordIndex].currentTime <= currentTime)
        {
            return monsterRecords[loadMonsterRecordIndex++];
        }
        return null;
    }

	public PropType loadOnePropRecord()
	{
		// Returns PropType.None once every prop has been handed out.
		if (loadPropRecordIndex < propRecords.Count) {
			return propRecords [loadPropRecordIndex++];
		} else {
			return PropType.None;
		}
	}

    public OperationRecord loadOneOperationRecord(float currentTime)
    {
        if (operationRecords.Count <= loadOperationRecordIndex)
        {
            return null;
        }
        // Also releases a record up to half a frame early: with a deltaTime of 0.02, a record at
        // 1.005 is returned at time 1.0, because 0.005 < 0.01.
        if (operationRecords[loadOperationRecordIndex].currentTime <= currentTime||operationRecords[loadOperationRecordIndex].currentTime-currentTime<Time.deltaTime/2)
        {
            return operationRecords[loadOperationRecordIndex++];
        }
        return null;
    }

	/// <summary>
	/// Peeks without advancing the cursor, so the same due record keeps coming back until
	/// loadOneOperationRecord consumes it; it has no half-frame tolerance.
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
		return null;
	}

    public List<OperationRecord> getOperationRecords()
    {
        // Returns the live list rather than a copy, so changes made by the caller alter the
        // recording.
        return operationRecords;
    }


}
