/*
 * Teleports any collider carrying a Player component while it stays in the trigger: Break is
 * called on the player, an entry effect spawns at its old position, its transform moves to this
 * object's position plus aim, and an exit effect spawns there. Both effects are destroyed after
 * deadTime.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class TransmitService : MonoBehaviour
{

    public Vector3 aim = Vector3.zero;
    private string IntoEffectName = "fx_sjs15";
    private string outffectName = "fx_sjs16";
    public float deadTime = 1.0f;

    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.GetComponent<Player>() != null)
        {
            coll.GetComponent<Player>().Break();
            if (IntoEffectName != string.Empty)
            {
                GameObject _inObj = GetInstanceObject.GetInstance(null, IntoEffectName);
                _inObj.transform.position = coll.transform.position;
                Destroy(_inObj, deadTime);
            }
            // aim is a world-space offset, so rotating or scaling this object does not change the
            // destination.
            coll.transform.position = transform.position + aim;
            if (outffectName != string.Empty)
            {
                GameObject _outObj = GetInstanceObject.GetInstance(null, outffectName);
                _outObj.transform.position = coll.transform.position;
                Destroy(_outObj, deadTime);
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawSphere(transform.position + aim, 50f);
    }

    private Vector3 convert2World(Vector3 src)
    {
        return transform.TransformPoint(src);
    }
}
