/*
 * Manages the player's death, revival and two trail effect objects, all created through
 * GetInstanceObject with this object. Init builds the death and revival effects from the player's
 * charName and loads trail set "00". effectLogic counts down with Time.deltaTime, so it expects
 * one call per frame, and it picks between the normal and the fast trail. The death and revival
 * methods swap effects and hide or show the player's animation object. Revival shows the player
 * again only after a delay.
 */
using UnityEngine;
using System;

/// <summary>
/// 玩家特效管理更新
/// </summary>
public class PlayerEffectService : MonoBehaviour
{
    public Player m_player;

    private GameObject dieEffect;       //死亡特效
    private GameObject resurgenceEffect;//复活特效
    private GameObject trailEffect;    //拖尾特效
    private GameObject trailEffect_advanced;//超级速度拖尾特效[短暂]

    bool isPlayInvincibleEffect;        //是否在播放无敌显示特效

    /// <summary>
    /// Seconds left to keep showing the fast trail.
    /// </summary>
    float advanceTrailTime;
    /// <summary>
    /// Delay in seconds between the revival effect and reshowPlayer.
    /// </summary>
    float resurgenceTime = 1.5f;
    float advanceTime = 1f;

    /// <summary>
    /// 初始化特效管理器
    /// </summary>
    public void Init()
    {
        GameObject go = gameObject;
        dieEffect = GetInstanceObject.GetInstance(go, "fx" + m_player.charName + "_siwang");
        resurgenceEffect = GetInstanceObject.GetInstance(go, "fx" + m_player.charName + "_fuhuo");
        SetTrail("00");
        dieEffect.gameObject.SetActive(false);
        resurgenceEffect.gameObject.SetActive(false);
    }
    /// <summary>
    /// 回归特效管理器
    /// </summary>
    public void Reset()
    {
        dieEffect.gameObject.SetActive(false);
        resurgenceEffect.gameObject.SetActive(false);
        if (trailEffect_advanced != null)
        {
            trailEffect_advanced.SetActive(false);
        }
        trailEffect.SetActive(false);
        m_player.isMagnet = false;
    }
    /// <summary>
    /// 取消无敌状态
    /// </summary>
    public void RemoveSafeState()
    {
        isPlayInvincibleEffect = false;
    }
    /// <summary>
    /// 设置无敌状态
    /// </summary>
    public void SetSafeState()
    {
        isPlayInvincibleEffect = true;
    }


    /// <summary>
    /// 特效逻辑
    /// </summary>
    public void effectLogic()
    {
        if (advanceTrailTime > 0)
        {
            advanceTrailTime -= Time.deltaTime;
            if (advanceTrailTime < 0)
            {
                advanceTrailTime = 0;
            }
        }

        // Any speed above 640 refills the timer to advanceTime, which is 1 second. The fast trail
        // therefore stays up for a second after the player slows down.
        if (m_player.rigidBody2D.velocity.magnitude > 640f)
        {
            advanceTrailTime = advanceTime;
        }

        // While the player is dizzy or isJingZhi returns true, both trails are hidden.
        if (!m_player.isDizziness && !m_player.isJingZhi())
        {
            // If a trail set has no fast variant, the normal trail shows no matter the speed.
            if (trailEffect_advanced != null)
            {
                if (advanceTrailTime > 0)
                {
                    trailEffect_advanced.SetActive(true);
                    trailEffect.SetActive(false);
                }
                else
                {
                    trailEffect_advanced.SetActive(false);
                    trailEffect.SetActive(true);
                }
            }
            else
                trailEffect.SetActive(true);
        }
        else
        {
            if (trailEffect_advanced != null)
            {
                trailEffect_advanced.SetActive(false);
            }
            trailEffect.SetActive(false);
        }
    }
    /// <summary>
    /// 显示复活特效
    /// </summary>
    public void playResurgenceEffect()
    {
        // reshowPlayer runs by name through Invoke after resurgenceTime, so renaming that method
        // stops it from being called without any error.
        dieEffect.gameObject.SetActive(false);
        resurgenceEffect.gameObject.SetActive(true);
        //延迟之后重现显示玩家
        Invoke("reshowPlayer", resurgenceTime);
    }
    //重现显示玩家
    private void reshowPlayer()
    {
        m_player.slimeAnim.gameObject.SetActive(true);
        //添加无敌状态
        isPlayInvincibleEffect = true;

        //设置玩家站立动画
        m_player.isLive = true;
        // Queues the standing loop on track 0 to follow the current animation, with no extra
        // delay.
        m_player.slimeAnim.state.AddAnimation(0, m_player.getAnimName(GameEnum.zhanLi), true, 0);
    }
    /// <summary>
    /// 显示死亡特效
    /// </summary>
    public void playDieEffect()
    {
        resurgenceEffect.gameObject.SetActive(false);
        dieEffect.gameObject.SetActive(true);
        m_player.slimeAnim.gameObject.SetActive(false);
    }

    public void SetTrail(string l_trailID)
    {
        // Unity's object truth test treats destroyed objects as false. Destroy takes effect at the
        // end of the frame.
        if (trailEffect)
        {
            UnityEngine.Object.Destroy(trailEffect);
        }
        if (trailEffect_advanced)
        {
            UnityEngine.Object.Destroy(trailEffect_advanced);
        }
        // The names follow a fixed pattern: ID "00" gives "fxtuowei00_Lower" and
        // "fxtuowei00_advance". The null checks here and in effectLogic treat a missing fast trail
        // as absent.
        trailEffect = GetInstanceObject.GetInstance(this.gameObject, "fxtuowei" + l_trailID + "_Lower");
        trailEffect_advanced = GetInstanceObject.GetInstance(this.gameObject, "fxtuowei" + l_trailID + "_advance");
        if (trailEffect != null)
        {
            trailEffect.transform.localPosition = Vector3.zero;
        }
        if (trailEffect_advanced != null)
        {
            trailEffect_advanced.transform.localPosition = Vector3.zero;
        }
    }
}
