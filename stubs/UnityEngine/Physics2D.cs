// Stand-in for the Unity engine, not the engine: plain 2D physics. Bodies fall and move, colliders are
// boxes, triggers get Enter, Stay and Exit, and Linecast finds the nearest crossed collider. The one solid
// rule is landing: a falling body stops on top of a collider that has no body.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public float mass = 1;

        public Vector2 position { get => transform.position; set => transform.position = value; }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force * (1 / mass) * (mode == ForceMode2D.Impulse ? 1 : Time.fixedDeltaTime);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The body on this object or the nearest parent.</summary>
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var body = t.gameObject.GetComponent<Rigidbody2D>();
                    if (body != null)
                        return body;
                }
                return null;
            }
        }

        internal virtual Vector2 HalfSize => new Vector2(0, 0);

        internal void Bounds(out Vector2 min, out Vector2 max)
        {
            Vector3 s = transform.lossyScale;
            Vector2 c = transform.position + Vector3.Scale(s, offset);
            Vector2 h = HalfSize;
            h = new Vector2(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y));
            min = c - h;
            max = c + h;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 HalfSize => size * 0.5f;
    }

    /// <summary>Tested as its bounding box.</summary>
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 HalfSize
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
                return new Vector2(r / Math.Abs(s.x), r / Math.Abs(s.y));
            }
        }
    }

    /// <summary>
    /// Holds only the collider, while Unity's hit also gives the point, normal, distance and
    /// fraction.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class LayerMask
    {
        static readonly List<string> sNames = new List<string> { "Default" };

        public static int NameToLayer(string name)
        {
            // An unknown name is added as a new layer and its index is returned, while Unity
            // returns -1.
            if (!sNames.Contains(name))
                sNames.Add(name);
            return sNames.IndexOf(name);
        }
    }

    public static class Physics2D
    {
        internal static readonly Dictionary<(Collider2D, Collider2D), bool> sPairs = new Dictionary<(Collider2D, Collider2D), bool>();

        static List<Collider2D> Colliders()
        {
            var list = new List<Collider2D>();
            foreach (var go in Engine.sObjects)
                if (go.activeInHierarchy)
                    foreach (var c in go.mComponents)
                        if (c is Collider2D col && col.enabled)
                            list.Add(col);
            return list;
        }

        static bool Live(Collider2D c) => c.IsAlive && c.enabled && c.gameObject.activeInHierarchy;

        /// <summary>Moves the bodies and lands them, then sends the trigger messages of every pair that overlaps or parted.</summary>
        internal static void Step()
        {
            var cols = Colliders();
            foreach (var go in new List<GameObject>(Engine.sObjects))
            {
                var body = go.GetComponent<Rigidbody2D>();
                if (body == null || !go.activeInHierarchy)
                    continue;
                // Gravity is a fixed (0, -9.81) here, while in Unity it comes from
                // Physics2D.gravity, which can be changed.
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * Time.fixedDeltaTime);
                body.position = body.position + body.velocity * Time.fixedDeltaTime;
                // A solid collider only stops a fall onto a collider that has no body. There is no
                // side or ceiling contact and no OnCollision message, unlike Unity.
                foreach (var c in go.mComponents)
                    if (c is Collider2D col && col.enabled && !col.isTrigger)
                        foreach (var other in cols)
                            if (!other.isTrigger && other.attachedRigidbody == null)
                                Land(body, col, other);
            }

            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                cols[i].Bounds(out var amin, out var amax);
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    var ra = a.attachedRigidbody;
                    var rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb)
                        continue;
                    b.Bounds(out var bmin, out var bmax);
                    if (Overlap(amin, amax, bmin, bmax))
                        now.Add((a, b));
                }
            }

            var nowSet = new HashSet<(Collider2D, Collider2D)>(now);
            foreach (var pair in new List<(Collider2D, Collider2D)>(sPairs.Keys))
            {
                if (!nowSet.Contains(pair))
                {
                    sPairs.Remove(pair);
                    Send(pair.Item1, "OnTriggerExit2D", pair.Item2);
                    Send(pair.Item2, "OnTriggerExit2D", pair.Item1);
                }
            }
            foreach (var pair in now)
            {
                string message = sPairs.ContainsKey(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                sPairs[pair] = true;
                if (Live(pair.Item1) && Live(pair.Item2))
                {
                    Send(pair.Item1, message, pair.Item2);
                    Send(pair.Item2, message, pair.Item1);
                }
            }
        }

        /// <summary>
        /// Puts a body that is not rising, and whose box overlaps the other with its centre above the other's
        /// top, on that top. One-way: a body rising or below the top passes.
        /// </summary>
        static void Land(Rigidbody2D body, Collider2D col, Collider2D other)
        {
            col.Bounds(out var amin, out var amax);
            other.Bounds(out var bmin, out var bmax);
            if (body.velocity.y > 0 || (amin.y + amax.y) / 2 <= bmax.y)
                return;
            if (Overlap(amin, amax, bmin, bmax))
            {
                body.position = body.position + new Vector2(0, bmax.y - amin.y);
                body.velocity = new Vector2(body.velocity.x, 0);
            }
        }

        static bool Overlap(Vector2 amin, Vector2 amax, Vector2 bmin, Vector2 bmax)
            => amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y;

        /// <summary>To the scripts on the collider's object and, when another, on its body's object.</summary>
        static void Send(Collider2D c, string message, Collider2D other)
        {
            if (!c.IsAlive || !c.gameObject.activeInHierarchy)
                return;
            var body = c.attachedRigidbody;
            foreach (var go in body != null && body.gameObject != c.gameObject ? new[] { c.gameObject, body.gameObject } : new[] { c.gameObject })
                foreach (var comp in new List<Component>(go.mComponents))
                    if (comp is MonoBehaviour)
                        Engine.Call(comp, message, other);
        }

        /// <summary>The nearest collider on a masked layer whose box the segment crosses.</summary>
        public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
        {
            var hit = new RaycastHit2D();
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                c.Bounds(out var min, out var max);
                float t0 = 0, t1 = 1;
                if (Clip(start.x, end.x - start.x, min.x, max.x, ref t0, ref t1) && Clip(start.y, end.y - start.y, min.y, max.y, ref t0, ref t1) && t0 < best)
                {
                    best = t0;
                    hit.collider = c;
                }
            }
            return hit;
        }

        static bool Clip(float p, float d, float min, float max, ref float t0, ref float t1)
        {
            if (Math.Abs(d) < 1e-7f)
                return p >= min && p <= max;
            float a = (min - p) / d, b = (max - p) / d;
            if (a > b)
                (a, b) = (b, a);
            t0 = Math.Max(t0, a);
            t1 = Math.Min(t1, b);
            return t0 <= t1;
        }
    }
}
