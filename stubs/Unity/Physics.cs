// Stand-in for Unity's 2D physics: Rigidbody2D integrates velocity and gravity into the position each
// frame; colliders are boxes and circles tested by Physics2D.Raycast. Contacts are sent by the host.
using System;

namespace UnityEngine
{
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float gravityScale = 1;
        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }
        /// <summary>
        /// Mass is taken as 1 and the step as a fixed 0.02 s, and velocity changes at once; Unity
        /// divides by the body's mass and applies the force over the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) => velocity += force * 0.02f;

        /// <summary>
        /// Only gravity and velocity move the body; no collision is resolved, so it passes through
        /// colliders where Unity's solver would stop it.
        /// </summary>
        internal void Integrate(float dt)
        {
            if (!isKinematic) velocity += Physics2D.gravity * gravityScale * dt;
            position += velocity * dt;
        }
    }

    public class Collider2D : Behaviour
    {
        internal Vector2 Center => transform.position;
        internal virtual float Hit(Vector2 o, Vector2 d) => -1;
        // Distance along the unit ray d from o to the slab [lo, hi]: entry distance, or -1 when missed.
        internal static float Slab(Vector2 o, Vector2 d, Vector2 lo, Vector2 hi)
        {
            float t0 = 0, t1 = float.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, l = i == 0 ? lo.x : lo.y, h = i == 0 ? hi.x : hi.y;
                if (Math.Abs(di) < 1e-9f) { if (oi < l || oi > h) return -1; continue; }
                float a = (l - oi) / di, b = (h - oi) / di;
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
            }
            return t0 <= t1 ? t0 : -1;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override float Hit(Vector2 o, Vector2 d)
        {
            Vector2 half = Vector2.Scale(size, transform.lossyScale) / 2, c = Center;
            half = new Vector2(Math.Abs(half.x), Math.Abs(half.y));
            return Slab(o, d, c - half, c + half);
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Hit(Vector2 o, Vector2 d)
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            Vector2 m = o - Center;
            float b = m.x * d.x + m.y * d.y, c = m.sqrMagnitude - r * r;
            if (c <= 0) return 0;
            float disc = b * b - c;
            if (b > 0 || disc < 0) return -1;
            return -b - (float)Math.Sqrt(disc);
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider == null ? null : collider.gameObject;
        public Collision2D(Collider2D collider) => this.collider = collider;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            float best = distance;
            foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t = c.Hit(origin, d);
                if (t < 0 || t > best) continue;
                best = t;
                hit = new RaycastHit2D { collider = c, point = origin + d * t };
            }
            return hit;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }
}
