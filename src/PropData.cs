/*
 * Plain record pairing a prop type with its remaining time.
 */
using UnityEngine;

public class PropData
{
    //道具类型
    public PropType m_propType;
    //道具持续时间
    public float m_RemainTime;
}
