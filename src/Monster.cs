/*
 * Runs the chasing monster as a per-frame state machine: Update applies the game mode's transition
 * rules, then moves the monster for its state, then sets animator flags and visible parts, then
 * sets the loop sound. In endless, PVP and multiplayer modes, one countdown in currentStateTime
 * times the countdown and mad-run phases. In playback mode, states and positions come from
 * PlayerbackService records, while every other mode records each state change there. In most
 * running and stopped states, the monster is kept within 2000 + machineSize of the player, and
 * isJudgeDie decides whether it has reached the player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Monster : MonoBehaviour
{

    private GameObject playerCatch;
    /// <summary>
    /// Resolved lazily from the character's player object and cached; a destroyed cached object
    /// compares equal to null in Unity, so it is looked up again.
    /// </summary>
    public GameObject Player
    {
        get
        {
            if (playerCatch == null)
            {
                playerCatch = MultiplayerObjectManager.GetPlayerObject(UserData.characterID).transform.FindChild("player").gameObject;
            }
            return playerCatch;
        }
    }
    public MonsterState monsterCurrentState = MonsterState.Normal;
    /// <summary>
    /// Seconds left in the timed phase; endLessModel decrements it every frame in every state, but
    /// reads it only in countDown.
    /// </summary>
    public float currentStateTime = 0;
    public bool isMadRun = false;                                               //是否可以狂暴
    /// <summary>
    /// Lead distance reused for the kill line, the left-border offset, the catch-up gap of 2000 +
    /// machineSize and the sound distance.
    /// </summary>
    public float machineSize = 500f;                                            //计算撞死玩家的机身大小
    public float viewLine = 500f;                                               //提示视野线
    public float speed = 0;
    private float gameStartCountDownTime = 10f;
    /// <summary>
    /// Bounds for Random.Range when a normal phase starts; the result goes into currentStateTime.
    /// </summary>
    public float minTriggerMadRunTime = 30f;                                    //触发狂暴机率
    public float maxTriggerMadRunTime = 90f;
    public float beforeMadRunTime = 5f;
    public float madRunTime = 15f;
    private float gameStopCountDownTime = 10f;                                    //怪停下状态倒数时间              
    private float madRunStopCountDownTime = 5f;                                    //怪停下状态倒数时间              
    private float beforeMadRunStopCountDownTime = 2f;                                    //怪停下状态倒数时间   
    public float maxSpeed = 400.0f;
    public float startSpeed = 40f;

    public float speedIncrement = 2;
    public float beforeMadRunSpeed = 500;
    public float madRunSpeedCoefficient = 1.5f;                               //狂暴速度倍率
    float madRunAimPoint;                                           //怪物狂暴点坐标
    float backAimPoint;                                           //怪物停止后退点坐标
    private float backSpeed = 250;
    public Animator anim;
    public GameObject normalPart;                                 //正常部分
    public GameObject madRunPart;                                 //狂暴部分
    public GameObject stopPart;                                 //怪物停止部分
    public GameObject boomPart;                                 //怪物爆炸部分
    public AudioSource wengWengWeng;                              //怪物摩擦鸣鸣声
    public float radio = 500f;
    public List<GameObject> Jvs = new List<GameObject>();

    /// <summary>
    /// 取左边外侧坐标
    /// </summary>
    /// <returns></returns>
    private Vector3 GetLeftBoderPosition()
    {
        // x is the player's x, minus half the orthographic view width (aspect × orthographicSize),
        // minus machineSize; e.g. 1920×1080 at size 540 gives a half width of 960, so a player at
        // 5000 with machineSize 500 yields 3540.
        Vector3 viewPort = new Vector3(Player.transform.position.x - (float)Screen.width / Screen.height * Camera.main.orthographicSize - machineSize, transform.position.y, 0);
        return viewPort;
    }
	/// <summary>
    /// /// 判断是否可以杀死玩家
	/// </summary>
	/// <returns>是或者否</returns>
    public bool isJudgeDie()
    {
        if (Player == null)
        {
            return false;
        }
        // A stopped or counting-down monster never kills.
        if (monsterCurrentState == MonsterState.stop || monsterCurrentState == MonsterState.countDown)
        {
            return false;
        }
        bool canKill = false;
        // Kill line: e.g. with the player at 3000 and machineSize 500, any monster x above 2500
        // kills; any Jvs entry within radio of the player also counts.
        if (transform.position.x > Player.transform.position.x - machineSize)
        {

            canKill = true;
        }
        for (int i = 0; i < Jvs.Count; i++)
        {
            if (Vector3.Distance(Jvs[i].transform.position, Player.transform.position) < radio)
            {
                canKill = true;
            }
        }
        if(canKill)
            Debug.Log("Monster Die ", Player);
        return canKill;
    }
    /// <summary>
    /// 判断是否走出了视野 用于推出地上《快前进》
    /// </summary>
    /// <returns></returns>
    private bool isOutView()
    {
        // Compares the player's local x, not world x, against viewLine.
        if (Player.transform.localPosition.x > viewLine)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 初始化怪物状态及移动速度
    /// </summary>
    public void Initialize()
    {
        // The monster reacts to game start, menu return, revive wait and revive only after this
        // has been called.
        GlobalEvent.AddEvent(EventEnum.GameStart, receviceGameStart);
        GlobalEvent.AddEvent(EventEnum.backToMainMenu, receviceBackToMainMenu);
        GlobalEvent.AddEvent(EventEnum.waitResurgence, receviceWaitResurgence);
        GlobalEvent.AddEvent(EventEnum.PlayerResurgence, receviceResurgence);
    }
    public void reset(bool isShow = true)
    {
        if (isShow)
        {
            gameObject.SetActive(true);
            changState(MonsterState.mianMenu);
            transform.position = new Vector3(-748, 640, 0);
            speed = startSpeed;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
    public void Show()
    {
        gameObject.SetActive(true);
        // Sets the field directly instead of calling changState, so no animator trigger fires and
        // no playback record is added.
        monsterCurrentState = MonsterState.timeOut;
        speed = 0;
    }
    private void Update()
    {
        // Transitions run before movement, so a state set this frame moves at once, and AnimLogic
        // then shows parts for the final state.
        switchLogic();
        moveLogic();
        AnimLogic();
        VideoLogic();
    }
    #region 怪物以外监听事件
    /// <summary>
    /// 监听游戏开始，监听玩家准备跑动消息
    /// </summary>
    /// <param name="pars"></param>
    private void receviceGameStart(params object[] pars)
    {
        changState(MonsterState.ready);
    }
    /// <summary>
    /// 监听回到主菜单
    /// </summary>
    /// <param name="pars"></param>
    private void receviceBackToMainMenu(params object[] pars)
    {
        anim.SetTrigger("isMainMenu");
    }
    private void receviceWaitResurgence(params object[] pars)
    {
        changState(MonsterState.stop);
    }
    private void receviceResurgence(params object[] pars)
    {
        changState(MonsterState.countDown);
    }
    #endregion

    #region 逻辑处理
    /// <summary>
    /// 怪物逻辑切换
    /// </summary>
    private void switchLogic()
    {
        // Endless, PVP and multiplayer share the same rules; mission mode only animates in
        // timeOut; playback replays records; any other mode changes nothing here.
        switch (GameLogicManager.instance.currentGameModel)
        {
            case GameModel.endlessModel:
            case GameModel.PVPModel:
                endLessModel();
                break;
            case GameModel.missionModel:
                missionModel();
                break;
            case GameModel.multiplayer:
                endLessModel();
                break;
            case GameModel.playRecord_endless:
                recordModel();
                break;
        }
    }
    private void missionModel()
    {
        if (monsterCurrentState == MonsterState.timeOut)
        {
            anim.Play("JUAnimation_fast_2");
        }
    }
    private void endLessModel()
    {
        currentStateTime -= Time.deltaTime;
        // The chase starts once the player passes viewLine while ready, entering FirstNormal with
        // a 30 to 90 s timer at the defaults.
        if (monsterCurrentState == MonsterState.ready && isOutView())
        {
            currentStateTime = Random.Range(minTriggerMadRunTime, maxTriggerMadRunTime);
            changState(MonsterState.FirstNormal);
        }
        if (monsterCurrentState == MonsterState.countDown)
        {
            // On expiry, a mad run armed by BeforeRunMadRun takes priority and lasts madRunTime,
            // clearing isMadRun; otherwise the monster returns to Normal with a fresh random
            // timer.
            if (currentStateTime <= 0)
            {
                if (isMadRun)
                {
                    isMadRun = false;
                    currentStateTime = madRunTime;
                    changState(MonsterState.MadRun);
                }
                else
                {
                    currentStateTime = Random.Range(minTriggerMadRunTime, maxTriggerMadRunTime);
                    changState(MonsterState.Normal);
                }
            }
        }
        if (monsterCurrentState == MonsterState.BeforeMadRun)
        {
            // Refreshed every frame so the target tracks the moving player, 200 units left of the
            // computed border.
            madRunAimPoint = GetLeftBoderPosition().x - 200f;
        }
    }
    private void recordModel()
    {
        // Applies the record for the current time on each frame that one exists; changState skips
        // recording in this mode, so playback writes no records.
        MonsterRecord monster = PlayerbackService.getInstance().loadOneMonsterRecord(GameLogicManager.instance.currentTime);
        if (monster != null)
        {
            changState(monster.state);
            transform.position = new Vector3(monster.monsterPos, transform.position.y, 0);
        }
    }
    #endregion
    #region 怪物状态移动控制

    /// <summary>
    /// 切换怪物状态
    /// </summary>
    /// <param name="newState"></param>
    public void changState(MonsterState newState)
    {
        monsterCurrentState = newState;
        switch (newState)
        {
            case MonsterState.mianMenu:
                anim.SetTrigger("isMainMenu");
                break;
            case MonsterState.Normal:
                GameLogicManager.instance.MainMenuMusic();
                break;
            case MonsterState.FirstNormal:
                MapManager.instance.hideZuDang();
                playBoomAnim();
                break;
            case MonsterState.MadRun:
                break;
            case MonsterState.BeforeMadRun:
                GameLogicManager.instance.MadRunMusic();
                break;
            case MonsterState.stop:
                // The retreat target is fixed at the moment of stopping; back() then moves left
                // toward it.
                backAimPoint = GetLeftBoderPosition().x;
                anim.SetTrigger("isStop");
                break;
            case MonsterState.countDown:
                AudioManager.Instance.PlaySFX("monsterStop");
                anim.SetTrigger("isStop");
                // 10 s by default; BeforeRunMadRun overwrites it with 2 s right after calling
                // changState, so that order must stay.
                currentStateTime = gameStopCountDownTime;
                break;
            case MonsterState.ready:
                currentStateTime = gameStartCountDownTime;
                break;
        }
        if (GameLogicManager.instance.currentGameModel != GameModel.playRecord_endless)
        {
            PlayerbackService.getInstance().addMonsterRecord(newState, transform.position.x, GameLogicManager.instance.currentTime);
        }
    }

    //移动逻辑
    private void moveLogic()
    {
        if (monsterCurrentState == MonsterState.Normal || monsterCurrentState == MonsterState.FirstNormal)
        {
            RunNormalState();
        }
        if (monsterCurrentState == MonsterState.MadRun)
        {
            RunMadRun();
        }
        if (monsterCurrentState == MonsterState.BeforeMadRun)
        {
            BeforeRunMadRun();
        }
        if (monsterCurrentState == MonsterState.stop)
        {
            back();
        }
        if (monsterCurrentState == MonsterState.countDown)
        {
            stop();
        }
    }

    //跑状态
    private void RunNormalState()
    {

        // Catch-up: e.g. with machineSize 500, the player at 10000 and the monster at 7000, the
        // gap of 3000 exceeds 2500, so the monster jumps 500 to 7500 and 500 is added to mad-run
        // energy.
        transform.position = new Vector3(transform.position.x + speed * Time.deltaTime, transform.position.y, 0);

        if (Player.transform.position.x - transform.position.x > 2000f + machineSize)
        {
            float dis = Player.transform.position.x - transform.position.x - (2000f + machineSize);
            Vector3 aim = transform.position;
            aim.x += dis;
            transform.position = aim;
            GameLogicManager.instance.AddMadRunEnergy(dis);
            UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>().UpdateSliderFXWhenAdd();
        }
        else
        {
            UIManager.Instance.GetUIWindowInCache<TouchControllUIWindow>().UpdateSliderFXWhenOthers();
        }
    }
    private void BeforeRunMadRun()
    {
        transform.position = new Vector3(transform.position.x + beforeMadRunSpeed * Time.deltaTime, transform.position.y, 0);
        if (transform.position.x > madRunAimPoint)
        {
            // The frame's step is undone so the monster stays short of the aim point; isMadRun
            // arms the mad run that starts when the short countdown ends.
            transform.position = new Vector3(transform.position.x - beforeMadRunSpeed * Time.deltaTime, transform.position.y, 0);
            isMadRun = true;
            changState(MonsterState.countDown);
            currentStateTime = beforeMadRunStopCountDownTime;
            AudioManager.Instance.PlaySFX("monsterSFX");
        }
    }

    /// <summary>
    /// 狂暴状态
    /// </summary>
    private void RunMadRun()
    {
        // Runs at speed × madRunSpeedCoefficient, with the same catch-up snap as normal running
        // but without adding energy.
        transform.position = new Vector3(transform.position.x + speed * madRunSpeedCoefficient * Time.deltaTime, transform.position.y, 0);
        if (Player.transform.position.x - transform.position.x > 2000f + machineSize)
        {
            float dis = Player.transform.position.x - transform.position.x - (2000f + machineSize);
            Vector3 aim = transform.position;
            aim.x += dis;
            transform.position = aim;
        }
    }

    private void back()
    {
        // Moves left at backSpeed while still right of backAimPoint; the catch-up snap still
        // applies.
        if (transform.position.x > backAimPoint)
        {
            transform.position = new Vector3(transform.position.x - backSpeed * Time.deltaTime, transform.position.y, 0);
        }
        if (Player.transform.position.x - transform.position.x > 2000f + machineSize)
        {
            float dis = Player.transform.position.x - transform.position.x - (2000f + machineSize);
            Vector3 aim = transform.position;
            aim.x += dis;
            transform.position = aim;
        }
    }

    private void stop()
    {
        // Stands still apart from the catch-up snap.
        if (Player.transform.position.x - transform.position.x > 2000f + machineSize)
        {
            float dis = Player.transform.position.x - transform.position.x - (2000f + machineSize);
            Vector3 aim = transform.position;
            aim.x += dis;
            transform.position = aim;
        }
    }
    #endregion

    /// <summary>
    /// 怪物动画
    /// </summary>
    private void AnimLogic()
    {
        // Only Normal, MadRun, BeforeMadRun, stop, countDown and mianMenu are handled; in other
        // states, the animator flags and parts keep their last setting.
        if (monsterCurrentState == MonsterState.Normal)
        {
            anim.SetBool("isRun", true);
            anim.SetBool("isMadRun", false);
            stopPart.SetActive(false);
            normalPart.SetActive(true);
            madRunPart.SetActive(false);
        }
        if (monsterCurrentState == MonsterState.MadRun || monsterCurrentState == MonsterState.BeforeMadRun)
        {
            anim.SetBool("isRun", true);
            anim.SetBool("isMadRun", true);
            stopPart.SetActive(false);
            normalPart.SetActive(false);
            madRunPart.SetActive(true);
        }
        if (monsterCurrentState == MonsterState.stop || monsterCurrentState == MonsterState.countDown)
        {
            anim.SetBool("isRun", false);
            stopPart.SetActive(true);
            normalPart.SetActive(false);
            madRunPart.SetActive(false);
        }
        if (monsterCurrentState == MonsterState.mianMenu)
        {
            anim.SetBool("isRun", false);
            stopPart.SetActive(false);
            normalPart.SetActive(false);
            madRunPart.SetActive(false);
        }
    }

    /// <summary>
    /// 播放怪物爆炸动画
    /// </summary>
    private void playBoomAnim()
    {
        if (boomPart != null)
        {
            boomPart.SetActive(true);
            AudioManager.Instance.PlaySFX("breakRock");
            // Invoke calls by method name, so renaming hideBoomAnim breaks the one-second hide.
            Invoke("hideBoomAnim", 1f);
        }
    }
    private void hideBoomAnim()
    {
        if (boomPart != null)
        {
            boomPart.SetActive(false);
        }
    }
    /// <summary>
    /// 摩擦声增强音
    /// </summary>
    private void VideoLogic()
    {
        if (!AudioManager.Instance.GetSwitchSound(SoundType.SFX))
        {
            wengWengWeng.enabled = false;
            return;
        }
        if (monsterCurrentState == MonsterState.mianMenu)
        {
            wengWengWeng.enabled = false;
        }
        else if (isListenVideo() && monsterCurrentState != MonsterState.countDown && monsterCurrentState != MonsterState.stop)
        {
            // With d = camera x − (monster x + machineSize + 400), volume = 1 − clamp01(d / 400);
            // e.g. monster at 500 with machineSize 500 gives 1 for a camera at 1400 or less, 0.5
            // at 1600 and 0 from 1800.
            wengWengWeng.volume = 1 - Mathf.Clamp01((Camera.main.transform.position.x - (transform.position.x + machineSize + 400f)) / 400f);
            wengWengWeng.enabled = true;
        }
        else
        {
            wengWengWeng.enabled = false;
        }
    }
    /// <summary>
    /// 是否摄像机视野内能听到声音
    /// </summary>
    /// <returns></returns>
    private bool isListenVideo()
    {
        // Audible while the camera is less than one camera width, as reported by cameraServer,
        // beyond the monster's front plus 400.
        if (Camera.main.transform.position.x - (transform.position.x + machineSize + 400f) < cameraServer.instance.getWidth())
        {
            return true;
        }
        return false;
    }
}
