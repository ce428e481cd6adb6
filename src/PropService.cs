/*
 * Keeps one prop instance per PropType for the player. AcquireProp reuses an existing instance by
 * running Init again, or creates and registers a new one. Update ticks every held prop each frame,
 * and Reset ends them all and empties the list. Expired props stay in the list and are reused on
 * the next pickup of that type.
 */
using System.Collections.Generic;
using UnityEngine;

//道具服务类

public class PropService : MonoBehaviour
{
    public Player m_player;//获得道具道具的具体对象
    List<IpropInterface> m_props = new List<IpropInterface>();
    public void AcquireProp(PropType l_PropType,float continueTime = -1)
    {
        IpropInterface l_prop = null;
        //判断道具是否存在
        foreach (var prop in m_props)
        {
            // There is no break, but only one instance per type can exist because new ones are
            // added only when none was found.
            if (prop.m_PropType == l_PropType)
            {
                l_prop = prop;
            }
        }
        if (l_prop != null)
        {
            l_prop.Init(m_player,continueTime);
        }
        else
        {
            // A type with no case below creates nothing, and the pickup sound still plays.
            switch (l_PropType)
            {
                case PropType.BigPower:
                    l_prop = new PropBigPower();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.Invincible:
                    l_prop = new PropInvincible();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.Magnet:
                    l_prop = new PropMagnet();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.MoreCoin:
                    l_prop = new PropMoreCoin();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.Quickness:
                    l_prop = new PropQuickNess();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.Shield:
                    l_prop = new PropShield();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.Shrink:
                    l_prop = new PropShrink();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
                case PropType.BigView:
                    l_prop = new PropBigView();
                    l_prop.Init(m_player, continueTime);
                    m_props.Add(l_prop);
                    break;
            }
        }
        // The sound plays on every call, whether the prop is new or reused.
        AudioManager.Instance.PlaySFX("prop");
    }
    void Update()
    {
        for (int i = 0; i < m_props.Count; i++)
        {
            // The expiry flag returned by UpdateEvent is ignored here.
            m_props[i].UpdateEvent();
        }
    }
    public void Reset()
    {
        for (int i = 0; i < m_props.Count; i++)
        {
            // LostEffect is called on every held prop, including ones that already expired, so
            // their loss sounds and events fire again.
            m_props[i].LostEffect();
        }
        m_props.Clear();
    }
    /// <summary>
    /// Returns the held instance of that type, expired or not, or null if it has not been acquired
    /// since the last Reset.
    /// </summary>
    public IpropInterface GetProp(PropType l_PropType)
    {
        for (int i = 0; i < m_props.Count; i++)
        {
            if (m_props[i].m_PropType == l_PropType)
            {
                return m_props[i];
            }
        }
        return null;
    }
}
