/*
 * Pushes any collider carrying a Player component while it stays in the trigger, adding dir ×
 * force × fixedDeltaTime to its Rigidbody2D velocity on each call; with the defaults and a 0.02 s
 * step, that is 40 units upward.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class JetService : MonoBehaviour
{

    public Vector2 dir = Vector3.up;
    public float force = 2000.0f;

    public void OnTriggerStay2D(Collider2D coll)
    {
        if (coll.GetComponent<Player>() != null)
        {
            coll.GetComponent<Rigidbody2D>().velocity += dir * force * Time.fixedDeltaTime;
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // The gizmo length of force / 50 scales with the push, 40 units for the default 2000.
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(dir.x, dir.y, 0) * (force / 50));
        Gizmos.DrawSphere(transform.position + new Vector3(dir.x, dir.y, 0) * (force / 50), 2);
    }
}
