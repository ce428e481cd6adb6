/*
 * Saves game sessions as JSON record files and plays them back. On upload, a worker thread packs
 * the session from PlayerbackService, writes it under persistentDataPath and sends it with
 * HTTPService, but only while connected. On replay, Initialize works out the path, shows a loading
 * dialog and downloads the file. The finish callback is routed through GameLogicManager as a
 * downLoadFinish event, which this singleton subscribed to when it was constructed. That event
 * reads the file back, parses it into records, loads them into PlayerbackService and starts the
 * game in a playback mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GALMETOR;
using LitJson;
using MiniJSON = GALMETOR.MiniJSON;

public class PlaybackController
{
    private GameModel saveModel;
    private string fileName;
    private string savePath;
    /// <summary>
    /// Set by Initialize and read when the download finishes to choose the playback mode.
    /// </summary>
    private GameModel gameModel;

    public PlaybackController()
    {
        // Subscribes once, when the singleton is created, so each downLoadFinish event runs
        // receviceLoadFinish.
        GlobalEvent.AddEvent(EventEnum.downLoadFinish, receviceLoadFinish);
    }

    private static PlaybackController instance = null;
    public static PlaybackController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PlaybackController();
            }
            return instance;
        }
    }

    public void Initialize(String id, GameModel gameModel, int highScore)
    {
        this.gameModel = gameModel;
        // savePath and fileName are kept in fields because receviceLoadFinish reads them later,
        // when the download finishes.
        savePath = getSavePath(id, gameModel, highScore);
        fileName = getRecordName(id, gameModel, highScore);
        Debug.Log("savePath ： " + savePath);
        GlobalEvent.DispatchEvent(EventEnum.ShowLoadingDialog, "loadingData", false);
        Debug.Log("下载");
        downLoadThead(); //从服务器下载回放数据
    }

    private void receviceLoadFinish(params object[] pars)
    {
        string datas = string.Empty;
        // Reads back the file the download just wrote to savePath; after a failed download, the one saved
        // there before, if any.
        datas = Utils.LoadSaveFile(savePath);
        Debug.Log("savePath ： " + savePath);
        Debug.Log("datas ： " + datas);
        UIManager.Instance.HideWindow("ShowWaringDialogWindow");
        // An empty read shows the NoRecords hint instead of starting playback.
        if (datas != string.Empty)
        {
            receviceRecordString(datas, gameModel);
        }
        else
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "NoRecords" );
        }

    }

    public void receviceRecordString(string datas, GameModel gameModel)
    {
        UIManager.Instance.HideWindow("ShowWaringDialogWindow");
        loadRecordString(datas);
    }

    public void loadRecordString(string datas)
    {
        try
        {
            // Needs the keys mapRecord, operationRecord, monsterRecord, propRecords and
            // characterID; a missing key or a bad value throws into the catch, which shows
            // FailureResolveVideo.
            Dictionary<string, object> data = MiniJSON.Json.Deserialize(datas) as Dictionary<string, object> ;
            List<MapRecord> mapRecord = Utils.ListJsonToListData<MapRecord>(data["mapRecord"] as List<object>);
            List<OperationRecord> operationRecord = Utils.ListJsonToListData<OperationRecord>(data["operationRecord"] as List<object>);
            List<MonsterRecord> monsterRecord = Utils.ListJsonToListData<MonsterRecord>(data["monsterRecord"] as List<object>);
            List<PropType> propRecord = Utils.ListJsonToListData<PropType>(data["propRecords"] as List<object>);
            int characterID = int.Parse(data["characterID"].ToString());

            PlayerbackService.getInstance().loadRecord(mapRecord, operationRecord, monsterRecord, characterID, propRecord); //加载录像数据
            // Passes the gameModel field set by Initialize, because this method only takes the
            // record text.
            StartPlayBack(gameModel);
        }
        catch (Exception e)
        {
            GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "FailureResolveVideo");
            Debug.LogError(e.ToString());
        }
    }
    

    //开始播放录像
    public void StartPlayBack(GameModel gameModel)
    {
        GlobalEvent.DispatchEvent(EventEnum.RecordFileReceiveSuccess);
        // Maps the recorded mode to its playback mode; any other mode leaves currentGameModel as
        // it was.
        if (gameModel == GameModel.missionModel) {
            GameLogicManager.instance.currentGameModel = GameModel.playRecord_mission;
        }
        else if (gameModel == GameModel.endlessModel) {
            GameLogicManager.instance.currentGameModel = GameModel.playRecord_endless;
        }
        GameLogicManager.instance.GameStart();
        // Only mission replays start the level timer.
        if (gameModel == GameModel.missionModel) {
            GameLogicManager.instance.StartLevelTimer(); //回放计时
        }
        UIManager.Instance.DestroyAllWindow();
        UIManager.Instance.OpenWindow<TouchControllUIWindow>();
    }

    //保存游戏记录
    public void SaveAndSendData(GameModel gameModel)
    {
        upLoadThead(gameModel); //保存录像数据，并上传到服务器
    }

    public string getSavePath(string UserID, GameModel gameModel, int hightScore)
    {
        return Application.persistentDataPath + "/PlayerPlayBackDatas/" + getRecordName (UserID, gameModel, hightScore);
    }

    /// <summary>
    /// Builds the file name from the mode's enum name. User "42" in endlessModel gives
    /// "42_endlessModel.record"; missionModel with 7 gives "missionModel_7.record", which leaves
    /// out the user ID.
    /// </summary>
    public string getRecordName(string UserID, GameModel gameModel, int hightScore)
    {
        if (gameModel == GameModel.endlessModel)
        {
            return UserID + "_" + gameModel + ".record";
        }
        else
        {
            return gameModel + "_" + hightScore + ".record";
        }
    }

    private void upLoadThead(GameModel gameModel) {//保存录像线程
        Debug.LogWarning("upLoadThead");
        saveModel = gameModel;

        // Endless records pass the high score as the third value, and other modes pass the current
        // map ID in that slot, so mission files are named by map.
        if (saveModel == GameModel.endlessModel)
        {
            fileName = getRecordName(UserData.ID, saveModel, UserData.HighScore);
            savePath = getSavePath(UserData.ID, saveModel, UserData.HighScore);
        }
        else
        {
            fileName = getRecordName(UserData.ID, saveModel, GameRuntimeData.levelMapModelInfo.mapID);
            savePath = getSavePath(UserData.ID, saveModel, GameRuntimeData.levelMapModelInfo.mapID);
        }

        // Nothing is saved or uploaded when the link is down.
        if (NetworkManager.Instance.networkState == NetworkState.Connected)
        {
            // Packing, file writing and uploading run on a separate thread so they don't stall a
            // frame.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {
                Dictionary<string, object> data = PlayerbackService.getInstance().saveAndUploadRecord(); //回访数据的打包
                string jsondata = MiniJSON.Json.Serialize(data);

                //存储在手机端
                try
                {
                    Utils.CreateSaveFile(savePath, jsondata);
                }
                catch (Exception e)
                {
                    // A failed local save is only logged, and the upload below is still tried.
                    Debug.Log(e.ToString());
                }
                
                HTTPService.Upload_Request(savePath, fileName);//服务器上传录像数据
            });

            thread.Start();
        }
    }

    private void downLoadThead()
    {
        HTTPService.Instance.DownLoad_Rqueset(savePath, fileName, ()=> {
            // The finish is handed to GameLogicManager as a downLoadFinish event instead of being
            // processed inside this callback.
            GameLogicManager.instance.receviceTheadEvent(EventEnum.downLoadFinish);
        });
    }

    IEnumerator downLoad()
    {
        WWW www = new WWW(fileName);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("copy : " + www.error);
        }
        Util.CreateFile(savePath, www.bytes);

    }
}
