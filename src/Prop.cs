/*
 * Marks a pickup object with its prop type. DestroyProp hands the object to MapManager for
 * removal.
 */
using UnityEngine;

public class Prop : MonoBehaviour
{
    public PropType m_propType;
    public void DestroyProp()
    {
        MapManager.instance.removeObj(gameObject);

    }
}
