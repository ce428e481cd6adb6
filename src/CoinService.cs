/*
 * Drives one collectible coin or diamond, keeping its collider radius, reward value and visible
 * children in step with the global magnet, more-coin and monster mad-run states through
 * GlobalEvent handlers. Handlers that fire while the object is inactive only set lazy, and
 * OnEnable then re-reads the global flags, so a pooled coin takes the current state when shown
 * again. GetCoin is the pickup path: it disables the collider, shrinks the coin and pulls it
 * toward the player, then after a short timer credits GameLogicManager, deactivates the coin and
 * spawns a floating score tip.
 */
using UnityEngine;
using DG.Tweening;
/// <summary>
/// Coin服务器
/// </summary>
public class CoinService : MonoBehaviour
{
    /// <summary>
    /// Selects the behaviour branch: score coins get combo sounds, the more-coin multiplier and the
    /// mad-run bonus; other types use the larger magnet radius and fixed sounds, and diamonds also
    /// skip the more-coin visuals.
    /// </summary>
    public coinType coinType;
    private CircleCollider2D coll;                  //碰撞组件
    private Transform player;                       //玩家
    /// <summary>
    /// Captured in Init and restored in OnEnable, because GetCoin tweens the scale to zero before
    /// the coin is deactivated and reused.
    /// </summary>
    private Vector3 scale;                          //缩放信息
    private GameObject normalState;                 //正常状态
    private GameObject beforeMadRunState;           //将要狂暴状态
    private GameObject moreCoinEffect;              //更多金币特效
    private GameObject moreCoinEffectMadRun;        //更多金币狂暴特效
    private bool lazy;                              //延迟执行
    private bool isMadRun = false;                  //当前是否是狂暴
    private GameObject scoreTipsPerfab;
    /// <summary>
    /// Reward multiplier: 1 normally, or the configured more-coin multiple for score coins while
    /// that prop is active.
    /// </summary>
    private int scoreValue = 1;                     //金币分值
    private static float n_combo = 1f;	            //金币CONNBO
    private static float n_lastGetCoinTime;         //上次取金币时间
    private string coinFXName = "fx_Prop01";        //粒子特效
    private Transform target = null;
    private void Awake()
    {
        Init();
        showMadRun(false);
        if (GameLogicManager.instance.monster != null)
        {
            if (GameRuntimeData.IsMadRun)
            {
                showMadRun(true);
                isMadRun = true;
            }
        }
        //磁铁
        if (PropMagnet.s_isMagnet)
        {
            BeginMagnet();
        }
        else
        {
            EndMagnet();
        }
        //多倍金币
        if (PropMoreCoin.isMoreCoin)
        {
            MoreCoinBegin();
        }
        else
        {
            MoreCoinEnd();
        }
    }
    #region 基本信息
    private void Init()
    {
        coll = GetComponent<CircleCollider2D>();
        coll.enabled = true;
        scale = transform.localScale;
        // Each AddEvent here has a matching RemoveEvent in OnDestroy; a new handler needs its
        // removal added there as well.
        GlobalEvent.AddEvent(EventEnum.ShowMonstorTips, receviceMadTips);
        GlobalEvent.AddEvent(EventEnum.MagnetBegin, BeginMagnet);
        GlobalEvent.AddEvent(EventEnum.MagnetEnd, EndMagnet);
        GlobalEvent.AddEvent(EventEnum.MoreCoinBegin, MoreCoinBegin);
        GlobalEvent.AddEvent(EventEnum.MoreCoinEnd, MoreCoinEnd);
        // Both visual children are optional; a missing one leaves its field null, and showMadRun
        // and hideByMoreCoin skip it.
        Transform chidTrans = transform.Find("putongqiu");
        if (chidTrans != null)
        {
            normalState = chidTrans.gameObject;
        }
        chidTrans = transform.Find("baozouqiu");
        if (chidTrans != null)
        {
            beforeMadRunState = chidTrans.gameObject;
        }
        scoreTipsPerfab = ResourcesManager.Instance.LoadResourcesData("Prefabs/Tips/scoreTips").MemoryData as GameObject;
    }
    //目标跟随
    void Update()
    {
        // The Lerp factor deltaTime × 8 moves the coin a fraction of the remaining distance each
        // frame, about 13% at 60 frames per second, so it eases in rather than arriving exactly.
        if (target != null) { transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 8f); }
    }
    public void OnDestroy()
    {
        GlobalEvent.RemoveEvent(EventEnum.ShowMonstorTips, receviceMadTips);
        GlobalEvent.RemoveEvent(EventEnum.MagnetBegin, BeginMagnet);
        GlobalEvent.RemoveEvent(EventEnum.MagnetEnd, EndMagnet);
        GlobalEvent.RemoveEvent(EventEnum.MoreCoinBegin, MoreCoinBegin);
        GlobalEvent.RemoveEvent(EventEnum.MoreCoinEnd, MoreCoinEnd);
    }
    private void OnEnable()
    {
        transform.localScale = scale;
        coll.enabled = true;
        // Reapplies radius and more-coin state from the global flags, so the current state applies
        // whichever event set lazy.
        if (lazy)
        {
            lazy = false;
            SetSetRadius();
            if (PropMoreCoin.isMoreCoin)
            {
                MoreCoinBegin();
            }
            else
            {
                MoreCoinEnd();
            }
        }
    }
    #endregion
    /// <summary>
    /// 获取金币
    /// </summary>
    public void GetCoin()
    {
        coll.enabled = false;
        this.player = GameObject.FindGameObjectWithTag("Player").transform;

        transform.DOScale(0, 0.1f);

        // Delay before the coin is credited and hidden: 0.1 s normally, or 0.35 s under the
        // magnet, giving the coin time to travel toward the player.
        float moveTime = 0.1f;
        //吸现状态下缩放和移动特效共用
        if (PropMagnet.s_isMagnet)
        {
            moveTime = 0.35f;
        }
        target = player.transform;
        // The reward is granted only when this timer fires; creatScoreTips runs last and uses the
        // coin's position at that moment.
        TimerCallBackUtility.SetCallOnceTimer(moveTime, () =>
        {
            GameLogicManager.instance.getCoin(coinType, scoreValue);
            //移除
            MapManager.instance.removeObj(gameObject);
            gameObject.SetActive(false);
            target = null;
            creatScoreTips();
        });
        // Combo trace: a score pickup more than 1 s after the previous one resets the shared
        // counter to 0, then increments it to 1 for pitch 1.3; five quick pickups reach combo 5
        // and pitch 1.7; at combo 12 the product 1.2 exceeds 1 and HighCombo plays instead.
        if (coinType == coinType.score)
        {
            if ((Time.time - n_lastGetCoinTime) > 1.0f)
            {
                n_combo = 0f;
            }
            n_lastGetCoinTime = Time.time;
            n_combo++;
            if (n_combo * 0.1f > 1.0f)
                AudioManager.Instance.PlaySFX("HighCombo");
            else
                AudioManager.Instance.PlaySFX("getDiamond", 0.4f, 1.2f + n_combo * 0.1f);

            //播放特效
            ObjectPool.instance.AddFX(player, coinFXName, 3, true);
        }
        else
        {
            AudioManager.Instance.PlaySFX("getCoin");
        }
    }
    /// <summary>
    /// 接收怪物狂暴信息
    /// </summary>
    /// <param name="pars"></param>
    private void receviceMadTips(params object[] pars)
    {
        if (gameObject == null)
        {
            return;
        }
        // pars[0] must be a bool; the flag is stored even while inactive so creatScoreTips and
        // hideByMoreCoin see it.
        isMadRun = (bool)pars[0];
        if (gameObject.activeSelf)
        {
            showMadRun((bool)pars[0]);
        }
        else
        {
            lazy = true;
        }
        hideByMoreCoin();
    }
    /// <summary>
    /// 显示怪物狂暴状态
    /// </summary>
    /// <param name="isShow"></param>
    private void showMadRun(bool isShow)
    {
        // With both children present, exactly one is shown: the normal one when isShow is false.
        if (normalState != null)
        {
            normalState.SetActive(!isShow);
        }
        if (beforeMadRunState != null)
        {
            beforeMadRunState.SetActive(isShow);
        }
    }
    /// <summary>
    /// 创建分数提示
    /// </summary>
    private void creatScoreTips()
    {
        GameObject scoreTips = ObjectPool.instance.getInstance("scoreTips", scoreTipsPerfab);
        scoreTips.transform.position = transform.position;
        // The tip shows 100 × scoreValue, with diamonds fixed at 1000 and score coins tripled in
        // mad run; e.g. scoreValue 2 in mad run shows 600, in yellow if more-coin is active, since
        // that check runs after the blue one.
        Color contentColor = Color.white;
        //分数奖励为数值*100 宝石为1000
        int contentScore = 100 * scoreValue;
        if (coinType == coinType.diamond) { contentScore = 1000; }
        //狂暴奖励为3倍
        if (isMadRun && coinType == coinType.score)
        {
            contentColor = Color.blue;
            contentScore *= 3;
        }
        if (PropMoreCoin.isMoreCoin && coinType == coinType.score)
        {
            contentColor = Color.yellow;
        }
        scoreTips.GetComponent<scoreTips>().show(contentColor, contentScore);
    }
    /// <summary>
    /// 开始磁铁效果
    /// </summary>
    /// <param name="pars"></param>
    private void BeginMagnet(params object[] pars)
    {
        if (gameObject.activeSelf == false)
        {
            lazy = true;
            return;
        }
        SetSetRadius();
    }
    /// <summary>
    /// 结束磁铁效果
    /// </summary>
    /// <param name="pars"></param>
    private void EndMagnet(params object[] pars)
    {
        if (gameObject.activeSelf == false)
        {
            lazy = true;
            return;
        }
        SetSetRadius();
    }
    /// <summary>
    /// 设置当前半径
    /// </summary>
    private void SetSetRadius()
    {
        //设置半径
        if (PropMagnet.s_isMagnet)
        {
            if (coinType == coinType.score)
            {
                coll.radius = 8f;
            }
            else
            {
                coll.radius = 15f;
            }
        }
        else
        {
            if (coinType == coinType.score)
            {
                coll.radius = 1.25f;
            }
            else
            {
                coll.radius = 1f;
            }
        }
    }
    /// <summary>
    /// 开启多倍金币
    /// </summary>
    /// <param name="pars"></param>
    private void MoreCoinBegin(params object[] pars)
    {
        if (gameObject.activeSelf == false)
        {
            lazy = true;
            return;
        }
        if (coinType == coinType.score)
        {
            // The multiplier comes from the PropConfig row whose ID is MoreCoin; the int cast
            // truncates, so a configured 2.5 yields 2.
            PropConfig prop = GALMETOR.Utils.GetItemFromFieldValue<PropConfig>(ConfigDataManager.GetConfig<PropConfig>(), "ID", "MoreCoin");
            scoreValue = (int)prop.moreCoin_multiple;
            hideByMoreCoin();
        }
    }
    /// <summary>
    /// 关闭多倍金币
    /// </summary>
    /// <param name="pars"></param>
    private void MoreCoinEnd(params object[] pars)
    {
        if (gameObject.activeSelf == false)
        {
            lazy = true;
            return;
        }
        if (coinType == coinType.score)
        {
            scoreValue = 1;
            hideByMoreCoin();
        }
    }
    /// <summary>
    /// 隐藏自身
    /// </summary>
    private void hideByMoreCoin()
    {
        if (coinType == coinType.diamond)
        {
            return;
        }
        // While more-coin is active, both normal visuals are hidden and one effect child replaces
        // them, the mad-run variant when isMadRun is true.
        if (PropMoreCoin.isMoreCoin)
        {
            if (normalState != null)
            {
                normalState.SetActive(false);
            }
            if (beforeMadRunState != null)
            {
                beforeMadRunState.SetActive(false);
            }
            // Lookups repeat on every call; a child that is not found logs a message and leaves
            // the field at its previous value.
            findEffect();
            if (!isMadRun)
            {
                if (moreCoinEffect != null)
                {
                    moreCoinEffect.SetActive(true);
                }
                if (moreCoinEffectMadRun != null)
                {
                    moreCoinEffectMadRun.SetActive(false);
                }
            }
            else
            {
                if (moreCoinEffect != null)
                {
                    moreCoinEffect.SetActive(false);
                }
                if (moreCoinEffectMadRun != null)
                {
                    moreCoinEffectMadRun.SetActive(true);
                }
            }
        }
        else
        {
            // Leaving more-coin restores the visuals and isMadRun from the global runtime flag,
            // not from the last received event.
            showMadRun(GameRuntimeData.IsMadRun);
            isMadRun = GameRuntimeData.IsMadRun;
            if (moreCoinEffect != null)
            {
                moreCoinEffect.SetActive(false);
            }
            if (moreCoinEffectMadRun != null)
            {
                moreCoinEffectMadRun.SetActive(false);
            }
        }

    }
    /// <summary>
    /// 寻找特效
    /// </summary>
    private void findEffect()
    {
        Transform tf = transform.Find("fx_MoreCoin02");
        if (tf != null)
        {
            moreCoinEffectMadRun = tf.gameObject;
        }
        else
        {
            Debug.Log("not find fx_MoreCoin02", gameObject);
        }
        tf = transform.Find("fx_MoreCoin01");
        if (tf != null)
        {
            moreCoinEffect = tf.gameObject;
        }
        else
        {
            Debug.Log("not find fx_MoreCoin01", gameObject);
        }
    }


}
