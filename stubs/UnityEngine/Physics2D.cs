// Stand-in for Unity's Physics2D: at each fixed step (EngineHost.OnFixedStep) bodies take gravity, forces and velocity,
// distance joints hold, dynamic bodies are pushed out of solid colliders without bodies or with kinematic ones,
// and overlapping colliders get the trigger and collision messages; Raycast answers with layer masks.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static partial class Physics2D
    {
        public const int DefaultRaycastLayers = ~4;
        const float ContactOffset = 0.01f;
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        class Contact { public Collider2D a, b; public Rigidbody2D ba, bb; public bool trigger; }
        static List<Contact> contacts = new List<Contact>();

#pragma warning disable CA2255
        [ModuleInitializer]
        internal static void Hook() { EngineHost.OnFixedStep += Simulate; }
#pragma warning restore CA2255

        // The active colliders with the body each is attached to (its own or a parent's), the bodies and the joints.
        static void Collect(GameObject g, Rigidbody2D body, List<(Collider2D c, Rigidbody2D b)> colliders, List<Rigidbody2D> bodies, List<DistanceJoint2D> joints)
        {
            if (!g.activeSelf || g.destroyed) return;
            Rigidbody2D own = g.GetComponent<Rigidbody2D>();
            if (own != null) { body = own; bodies?.Add(own); }
            foreach (Component c in g.components)
            {
                if (c is Collider2D col && col.enabled) colliders.Add((col, body));
                if (c is DistanceJoint2D j && j.enabled) joints?.Add(j);
            }
            foreach (Transform t in g.transform.children) Collect(t.gameObject, body, colliders, bodies, joints);
        }

        static void Simulate()
        {
            var colliders = new List<(Collider2D c, Rigidbody2D b)>();
            var bodies = new List<Rigidbody2D>();
            var joints = new List<DistanceJoint2D>();
            foreach (GameObject root in EngineHost.Roots) Collect(root, null, colliders, bodies, joints);
            float dt = Time.fixedDeltaTime;
            // Bodies only translate: there is no rotation or angular velocity, so nothing turns
            // under forces or contacts, unlike Unity's dynamic bodies.
            foreach (Rigidbody2D rb in bodies)
            {
                if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                rb.force = Vector2.zero;
                rb.Move(rb.velocity * dt);
            }
            foreach (DistanceJoint2D j in joints) Hold(j);
            // Only dynamic bodies are pushed out, and only from solid colliders that are static or
            // kinematic, so two dynamic bodies pass through each other and merely get messages,
            // unlike Unity, which separates them.
            foreach (var (c, b) in colliders)
            {
                if (b == null || b.isKinematic || c.isTrigger) continue;
                foreach (var (o, ob) in colliders)
                    if (!o.isTrigger && (ob == null || ob.isKinematic) && Overlap(c.WorldShape(), o.WorldShape(), out Vector2 n, out float pen) && pen > 0)
                    {
                        b.Move(n * pen);
                        float vn = Vector2.Dot(b.velocity, n);
                        // Only the part of the velocity that points into the surface is removed,
                        // with no friction or bounce, whereas Unity applies a default friction
                        // even without a physics material.
                        if (vn < 0) b.velocity -= n * vn;
                    }
            }
            var now = new List<Contact>();
            Shape2D[] shapes = colliders.Select(x => x.c.WorldShape()).ToArray();
            for (int i = 0; i < colliders.Count; i++)
            {
                var (c, b) = colliders[i];
                if (b == null) continue;
                for (int k = 0; k < colliders.Count; k++)
                {
                    var (o, ob) = colliders[k];
                    if (ob == b || (ob != null && k < i)) continue;
                    bool trigger = c.isTrigger || o.isTrigger;
                    if (!trigger && b.isKinematic && (ob == null || ob.isKinematic)) continue;
                    if (Overlap(shapes[i], shapes[k], out _, out _)) now.Add(new Contact { a = c, b = o, ba = b, bb = ob, trigger = trigger });
                }
            }
            var before = contacts;
            contacts = now;
            foreach (Contact x in before)
                if (!now.Any(y => Same(x, y))) Send(x, "Exit");
            foreach (Contact x in now) Send(x, before.Any(y => Same(x, y)) ? "Stay" : "Enter");
        }

        static bool Same(Contact x, Contact y)
        {
            return x.trigger == y.trigger && (x.a == (object)y.a && x.b == (object)y.b || x.a == (object)y.b && x.b == (object)y.a);
        }

        /// <summary>
        /// Only the joint's own body is moved, so a dynamic connected body is never pulled back
        /// toward it, unlike Unity, where both ends respond.
        /// </summary>
        static void Hold(DistanceJoint2D j)
        {
            Rigidbody2D rb = j.GetComponent<Rigidbody2D>();
            if (rb == null || rb.isKinematic) return;
            Vector2 a = j.connectedBody != null ? (Vector2)j.connectedBody.transform.TransformPoint(j.connectedAnchor) : j.connectedAnchor;
            Vector2 d = (Vector2)j.transform.TransformPoint(j.anchor) - a;
            float len = d.magnitude;
            if (len == 0 || (j.maxDistanceOnly && len < j.distance)) return;
            Vector2 n = d / len;
            rb.Move(n * (j.distance - len));
            float vn = Vector2.Dot(rb.velocity, n);
            if (!j.maxDistanceOnly || vn > 0) rb.velocity -= n * vn;
        }

        // Messages go to the collider's object and to its body's object, each side told about the other.
        static void Send(Contact x, string phase)
        {
            string name = (x.trigger ? "OnTrigger" : "OnCollision") + phase + "2D";
            foreach (var (self, body, other, otherBody) in new[] { (x.a, x.ba, x.b, x.bb), (x.b, x.bb, x.a, x.ba) })
            {
                object arg = x.trigger ? (object)other : new Collision2D { collider = other, rigidbody = otherBody };
                GameObject go = self.gameObject;
                foreach (GameObject g in body != null && body.gameObject != go ? new[] { go, body.gameObject } : new[] { go })
                    if (g && g.activeInHierarchy) g.SendMessage(name, arg, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Whether two shapes touch; n points from b to a, pen is how far a must move along n to part.
        static bool Overlap(Shape2D a, Shape2D b, out Vector2 n, out float pen)
        {
            if (a.circle && b.circle)
            {
                Vector2 d = a.center - b.center;
                float len = d.magnitude;
                n = len > 0 ? d / len : Vector2.up;
                pen = a.radius + b.radius - len;
            }
            else if (!a.circle && !b.circle) BoxPush(a.center - b.center, a.extents + b.extents, out n, out pen);
            else
            {
                Shape2D c = a.circle ? a : b, box = a.circle ? b : a;
                Vector2 q = new Vector2(Mathf.Clamp(c.center.x, box.min.x, box.max.x), Mathf.Clamp(c.center.y, box.min.y, box.max.y));
                Vector2 d = c.center - q;
                float len = d.magnitude;
                if (len > 0) { n = d / len; pen = c.radius - len; }
                else { BoxPush(c.center - box.center, box.extents, out n, out pen); pen += c.radius; }
                if (!a.circle) n = -n;
            }
            return pen > -ContactOffset;
        }

        static void BoxPush(Vector2 d, Vector2 e, out Vector2 n, out float pen)
        {
            float px = e.x - Math.Abs(d.x), py = e.y - Math.Abs(d.y);
            if (px < py) { n = new Vector2(d.x < 0 ? -1 : 1, 0); pen = px; }
            else { n = new Vector2(0, d.y < 0 ? -1 : 1); pen = py; }
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hit = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return hit;
            var colliders = new List<(Collider2D c, Rigidbody2D b)>();
            foreach (GameObject root in EngineHost.Roots) Collect(root, null, colliders, null, null);
            float best = distance;
            foreach (var (c, _) in colliders)
                if ((layerMask & 1 << c.gameObject.layer) != 0 && Ray(c.WorldShape(), origin, dir, out float t, out Vector2 n) && t <= best && (hit.collider == null || t < best))
                {
                    best = t;
                    hit = new RaycastHit2D { point = origin + dir * t, normal = n, distance = t, collider = c };
                }
            return hit;
        }

        // Distance along dir to the shape's edge (0, facing back, when origin is inside).
        static bool Ray(Shape2D s, Vector2 o, Vector2 dir, out float t, out Vector2 n)
        {
            t = 0; n = -dir;
            if (s.circle)
            {
                Vector2 m = o - s.center;
                float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - s.radius * s.radius;
                if (c <= 0) return true;
                float disc = b * b - c;
                if (disc < 0 || b > 0) return false;
                t = -b - Mathf.Sqrt(disc);
                n = (o + dir * t - s.center).normalized;
                return true;
            }
            float tmin = 0, tmax = float.PositiveInfinity;
            for (int i = 0; i < 2; i++)
            {
                float lo = s.min[i], hi = s.max[i];
                if (Math.Abs(dir[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
                float t1 = (lo - o[i]) / dir[i], t2 = (hi - o[i]) / dir[i];
                if (t1 > t2) { float sw = t1; t1 = t2; t2 = sw; }
                if (t1 > tmin) { tmin = t1; n = i == 0 ? new Vector2(dir.x > 0 ? -1 : 1, 0) : new Vector2(0, dir.y > 0 ? -1 : 1); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
