// Stand-in for Unity's 2D physics components: Rigidbody2D, DistanceJoint2D, Collider2D with BoxCollider2D and
// CircleCollider2D, and the Collision2D and RaycastHit2D that the queries and messages hand out.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public partial class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }

        internal void Move(Vector2 delta)
        {
            Vector3 p = transform.position;
            transform.position = new Vector3(p.x + delta.x, p.y + delta.y, p.z);
        }
    }

    // Holds its body at `distance` from the connected point (within it when maxDistanceOnly, like a rope).
    [RequireComponent(typeof(Rigidbody2D))]
    public partial class DistanceJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor;
        public Vector2 connectedAnchor;
        /// <summary>
        /// Stays at the value set here, 1 by default, because this stub has no
        /// autoConfigureDistance, whereas Unity by default measures the distance from where the
        /// bodies start.
        /// </summary>
        public float distance = 1f;
        public bool maxDistanceOnly;
    }

    public partial class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Shape2D WorldShape() { return default(Shape2D); }
    }

    public partial class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        // A rotated box counts as its axis-aligned bounds.
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
            float a = transform.eulerAngles.z * Mathf.Deg2Rad, c = Math.Abs(Mathf.Cos(a)), n = Math.Abs(Mathf.Sin(a));
            return new Shape2D { center = transform.TransformPoint(offset), extents = new Vector2(c * hx + n * hy, n * hx + c * hy) };
        }
    }

    public partial class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override Shape2D WorldShape()
        {
            Vector3 s = transform.lossyScale;
            return new Shape2D { circle = true, center = transform.TransformPoint(offset), radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
        }
    }

    internal struct Shape2D
    {
        public bool circle;
        public Vector2 center, extents;
        public float radius;
        public Vector2 min { get { return center - extents; } }
        public Vector2 max { get { return center + extents; } }
    }

    public partial class Collision2D
    {
        public Collider2D collider { get; internal set; }
        internal Rigidbody2D rigidbody;
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
    }

    public partial struct RaycastHit2D
    {
        public Vector2 point { get; internal set; }
        public Vector2 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider2D collider { get; internal set; }
    }
}
