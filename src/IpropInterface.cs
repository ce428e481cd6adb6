/*
 * Base type for timed power-ups held by a player. Init fills the config row and remaining time
 * through DataInit and then applies the effect through AcquireEffect. UpdateEvent counts that time
 * down each frame, blinks the persistent effect object near the end, and calls LostEffect when the
 * time runs out. Subclasses supply the config ID in SetType and add their own changes around the
 * base visuals and sounds. Calling Init again on a held instance reloads its data and time and
 * reapplies the effect.
 */
using GALMETOR;
using UnityEngine;

public class IpropInterface
{
    public string m_propName = string.Empty;//道具名称
    GameObject pre_FXContinue;//特效预设
    GameObject go_FXContinue;//特效实例
    public bool m_IsContinue = true;//是否持续
    public PropType m_PropType;
    bool b_isBlinking = false;
    /// <summary>
    /// Seconds left before expiry, counted down by UpdateEvent and set by DataInit.
    /// </summary>
    float m_continueTime;
    //道具配置
    public PropConfig m_data;
    public Player m_player;

    /// <summary>
    /// 初始化属性
    /// </summary>
    /// <param name="l_player"></param>
    public bool Init(Player l_player, float continueTime = -1)
    {
        m_player = l_player;
        DataInit(continueTime);
        //道具获得特效
        AcquireEffect();
        b_isBlinking = false;
        return m_IsContinue;
    }

    public bool UpdateEvent()
    {
        if (!m_IsContinue)
        {
            return false;
        }
        m_continueTime -= Time.deltaTime;
        // A config continueTime of -1 marks an untimed prop, so the countdown runs but never ends
        // it. The method returns true only on the frame the prop expires.
        if (m_continueTime <= 0 && m_data.continueTime != -1)
        {
            LostEffect();
            return true;
        }
        // Once less than blinkTime remains, a single blink of blinkTime seconds starts on the
        // effect object. b_isBlinking stops it from restarting every frame and is cleared by Init.
        // Example: continueTime 10 and blinkTime 3 start the blink about 7 seconds after pickup.
        if (m_continueTime < m_data.blinkTime && m_data.continueTime != -1)
        {
            if (go_FXContinue != null && !b_isBlinking)
            {
                AnimSystem.Blink(go_FXContinue, 0.2f, m_data.blinkTime, RepeatType.Once);
                b_isBlinking = true;
            }
            return false;
        }
        return false;
    }

    //更新持续时间
    public void DataInit(float continueTime = -1)
    {
        // SetType must run first because the config lookup below matches m_propName against the ID
        // field.
        SetType();
        m_data = GALMETOR.Utils.GetItemFromFieldValue<PropConfig>(ConfigDataManager.GetConfig<PropConfig>(), "ID", m_propName);
        m_IsContinue = m_data.isContinue;
        // A passed time can only raise what remains. With 4 left, passing 10 gives 10; with 12
        // left, passing 10 keeps 12. Passing -1 replaces the remaining time with the config value.
        if (continueTime > m_continueTime)
        {
            m_continueTime = continueTime;
        }
        if (continueTime == -1)
        {
            m_continueTime = m_data.continueTime;
        }
    }
    public virtual void SetType()
    {
        m_propName = string.Empty;
    }
    public virtual void AcquireEffect()
    {
        m_IsContinue = true;
        if (m_data.FX_continue != string.Empty)
        {
            // The effect object is created once under the player's effect parent and is then
            // reactivated on later pickups.
            if (go_FXContinue == null)
            {
                go_FXContinue = GetInstanceObject.GetInstance(m_player.go_effectParent, m_data.FX_continue);
            }
            go_FXContinue.SetActive(true);
        }
        if (m_data.SFX_get != string.Empty)
        {
            AudioManager.Instance.PlaySFX(m_data.SFX_get, -1);
        }
    }
    public virtual void LostEffect()
    {
        if (go_FXContinue != null)
        {
            go_FXContinue.SetActive(false);
        }
        if (m_data.SFX_loss != string.Empty)
        {
            AudioManager.Instance.PlaySFX(m_data.SFX_loss, -1);
        }
        m_IsContinue = false;
    }
}
