/*
 * Shows one leaderboard entry for a level: nickname, time, an avatar loaded asynchronously, and a
 * highlight and award node when the entry belongs to the current user. When Initialize marks the
 * entry as a new top record, it takes the award from GameRuntimeData.getTopAwardDiamond, clears
 * that value, and runs ShowNewTopOneEffect. The coroutine flies one diamond per awarded unit into
 * the on-screen counter, then asks the server for player info again. If the object is disabled
 * mid-animation, OnDisable writes the final total and sends the same request. While enabled, the
 * entry hides the level choose window whenever a recording file is received.
 */
using GALMETOR;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 显示关卡前三的玩家的信息
/// </summary>
public class LevelTopPlayerInfoShow : MonoBehaviour
{
    public Image headIcon; //头像
    public Text nickName; //昵称
    public Text useTime; //耗时

    public GameObject showMySelf; //己方显示

    public GameObject award;//奖励父

    public Text awardDiamond_text; //钻石总量
    /// <summary>
    /// Point where the award diamonds land, normally the on-screen diamond counter.
    /// </summary>
    public Transform ainPos; //动画目标地址
    public GameObject DiamonParent;
    private LevelHighScorePlayer levelHighScorePlayer;
    GameObject fx;

    Text diamondText;

    private void Awake()
    {
        // The highlight effect is a child of showMySelf and stays off until the new-top animation
        // turns it on.
        fx = GetInstanceObject.GetInstance(showMySelf, "fx_sjs08");
        fx.SetActive(false);
        award.SetActive(false);
    }

    int awardDiamond;


    /// <summary>
    /// 初始化关卡最高玩家对象
    /// </summary>
    /// <param name="levelHighScorePlayer">战斗数据</param>
    /// <param name="isNewTopOne">是否是新的第一位玩家上传</param>
    /// <param name="diamondText">场景中钻石数值组件</param>
    public void Initialize(LevelHighScorePlayer levelHighScorePlayer, bool isNewTopOne, Text diamondText)
    {
        this.diamondText = diamondText;

        this.levelHighScorePlayer = levelHighScorePlayer;

        nickName.text = levelHighScorePlayer.nickName;
        useTime.text = Utils.GetTimeFormat(levelHighScorePlayer.timeCost);

        //获得玩家头像
        List<PlayerHeadIconConfig> headIconConfs = ConfigDataManager.GetConfig<PlayerHeadIconConfig>();

        // An empty icon id falls back to "0" on the passed object itself. The config lookup result
        // is used without a null check, so the id must exist in PlayerHeadIconConfig.
        if (string.IsNullOrEmpty(levelHighScorePlayer.headIcon))
        {
            levelHighScorePlayer.headIcon = "0";
        }

        PlayerHeadIconConfig headIconConf = Utils.GetItemFromFieldValue<PlayerHeadIconConfig>(headIconConfs, "id", levelHighScorePlayer.headIcon);
        // The sprite is assigned whenever loading completes, which can be after Initialize has
        // returned.
        ResourcesManager.Instance.LoadResourcesDataAsync(headIconConf.iconPath, (ResourceAssetData data) =>
        {
            if (data.MemoryData != null)
            {
                Texture2D texture = (Texture2D)data.MemoryData;
                headIcon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        });

        // The highlight and award show only for the current user's own entry.
        showMySelf.SetActive(levelHighScorePlayer.id == UserData.ID);
        award.SetActive(levelHighScorePlayer.id == UserData.ID);

        // For a new top record, both nodes are hidden here and revealed by the coroutine. The
        // shared award is reset to 0 so a later Initialize does not replay it.
        if (isNewTopOne)
        {
            Debug.Log("显示擂主动画 ： " + GameRuntimeData.getTopAwardDiamond);
            awardDiamond = GameRuntimeData.getTopAwardDiamond;
            awardDiamond_text.text = "X" + awardDiamond;
            GameRuntimeData.getTopAwardDiamond = 0;
            award.SetActive(false);
            showMySelf.SetActive(false);
            StartCoroutine(ShowNewTopOneEffect());
        }
    }

    /// <summary>
    /// True while the award coroutine runs; OnDisable uses it to finish the counter if the
    /// coroutine is cut off.
    /// </summary>
    bool isAnimRunning;
    IEnumerator ShowNewTopOneEffect()
    {
        isAnimRunning = true;
        yield return new WaitForSeconds(0.25f);
        showMySelf.SetActive(true);
        fx.SetActive(true);
        yield return new WaitForSeconds(0.9f);
        AudioManager.Instance.PlaySFX("combo-03");
        yield return new WaitForSeconds(0.7f);
        award.SetActive(true);
        yield return new WaitForSeconds(0.1f);


        // The gap between diamonds starts at 0.15 seconds, drops by 0.03 each time and stops at
        // 0.05, giving 0.15, 0.12, 0.09, 0.06, then 0.05 from there on.
        float waitTime = 0.15f;

        for (int i = 0; i < awardDiamond; i++)
        {
            // Copied so each callback uses its own index rather than the final loop value.
            int n = i;
            GameObject effect = GetInstanceObject.GetInstance(DiamonParent, "fx_diamond");
            effect.SetActive(true);
            AnimSystem.Move(effect, effect.transform.position, ainPos.position, 0.4f, InteType.InBack, false, (object[] objs) =>
              {
                  AudioManager.Instance.PlaySFX("getDiamond");
                  // With 100 diamonds, the third arrival (n = 2) shows 102.
                  diamondText.text = (n + UserData.DiamondNumber) + "";
                  GameObject xj = GetInstanceObject.GetInstance((GameObject)objs[0],"fx_sjs18");
                  // Detached so it survives the diamond's Destroy; it is removed 0.5 seconds
                  // later.
                  xj.transform.SetParent(null);
                  Destroy((GameObject)objs[0]);
                  Destroy(xj, 0.5f);

              }, effect);
            yield return new WaitForSeconds(waitTime);
            waitTime -= 0.03f;
            if (waitTime < 0.05f)
            {
                waitTime = 0.05f;

            }
        }

        LoginMessageNet loginMessageNet = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        loginMessageNet.GetPlayerInfo(null); 

        // Cleared before the frame ends, so a disable from this point on does not write the
        // counter again.
        isAnimRunning = false;
        yield return new WaitForEndOfFrame();

        LoginMessageNet net = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
        net.GetPlayerInfo(null);

    }


    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.O))
        {
            awardDiamond = 5;
            StartCoroutine(ShowNewTopOneEffect());
        }
    }

    /// <summary>
    /// Subscribed while enabled and removed in OnDisable, so only active entries react.
    /// </summary>
    private void OnEnable()
    {
        GlobalEvent.AddEvent(EventEnum.RecordFileReceiveSuccess, RecordFileReceiveSuccess);
    }

    private void OnDisable()
    {
        fx.SetActive(false);
        award.SetActive(false);

        GlobalEvent.RemoveEvent(EventEnum.RecordFileReceiveSuccess, RecordFileReceiveSuccess);

        // Disabling stops the coroutine, so the counter jumps to DiamondNumber plus the award and
        // player info is requested.
        if (isAnimRunning)
        {
            isAnimRunning = false;
            diamondText.text = (UserData.DiamondNumber + awardDiamond) + "";
            LoginMessageNet loginMessageNet = NetworkManager.Instance.GetMessageController<LoginMessageNet>();
            loginMessageNet.GetPlayerInfo(null); 
        }
    }

    private void RecordFileReceiveSuccess(params object[] paras)
    {
        CameraFade.Instance.FadeInToOut(0.3f, 0, 0.3f, () =>
        {

            UIManager.Instance.HideWindow("GameLevelChooseWindow");
        });
    }



    /// <summary>
    /// 播放回放
    /// </summary>
    public void Button_playBack()
    {
        AudioManager.Instance.PlaySFX("button");
        // Playback always uses the TraditionalForest map type. The map data is set before the
        // playback controller is initialized, and the map type after.
        GameRuntimeData.levelMapModelInfo = LevelMapController.Instance.GetMapLevelData(LevelMapType.TraditionalForest, levelHighScorePlayer.levelID);

        PlaybackController.Instance.Initialize(levelHighScorePlayer.id, GameModel.missionModel, levelHighScorePlayer.levelID);

        GameRuntimeData.levelMapType = LevelMapType.TraditionalForest;

    }
    /// <summary>
    /// 添加好友
    /// </summary>
    public void Button_addFriend()
    {
        AudioManager.Instance.PlaySFX("button");
        // Only shows the "functionLock" hint; the like button does the same.
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

    /// <summary>
    /// 点赞
    /// </summary>
    public void Button_like()
    {
        AudioManager.Instance.PlaySFX("button");
        GlobalEvent.DispatchEvent(EventEnum.ShowSmallHintDialog, "functionLock");
    }

}
