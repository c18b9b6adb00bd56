// Stand-in for Unity's Physics2D module (not the real engine): box and circle colliders (triggers too),
// Rigidbody2D moved in fixed steps with swept circles that bounce without loss, collision and trigger
// messages, Raycast and OverlapCircleAll. Boxes follow the nearest 90° rotation; composites have no shape.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Lacks Unity's Static body type; only Dynamic and Kinematic exist.
    /// </summary>
    public enum RigidbodyType2D { Dynamic, Kinematic }

    /// <summary>
    /// Simulate stores but never uses gravityScale, mass and angularDrag, so a dynamic body keeps a
    /// constant velocity between bounces, unlike Unity, where gravity pulls it down.
    /// </summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;
        public float mass = 1f, angularDrag = 0.05f, gravityScale = 1f;
        public bool isKinematic
        {
            get { return bodyType == RigidbodyType2D.Kinematic; }
            set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }
    }

    /// <summary>
    /// Has no offset, so every shape is centred on the transform, unlike Unity's Collider2D.
    /// </summary>
    public class Collider2D : Behaviour
    {
        public bool isTrigger, usedByComposite;

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody2D>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 p = transform.position;
                if (Shape(out var c, out var h) == 0) return new Bounds(p, Vector3.zero);
                return new Bounds(new Vector3(c.x, c.y, p.z), new Vector3(2 * h.x, 2 * h.y, 0));
            }
        }

        // World shape: 0 none, 1 box (centre, half extents), 2 circle (centre, radius in h.x and h.y).
        internal virtual int Shape(out Vector2 c, out Vector2 h) { c = transform.position; h = Vector2.zero; return 0; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override int Shape(out Vector2 c, out Vector2 h)
        {
            c = transform.position;
            Vector3 s = transform.lossyScale;
            h = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
            // Rotation is snapped to the nearest quarter turn and only swaps the half extents;
            // Unity's collider follows the exact angle.
            if (((int)Math.Round(transform.eulerAngles.z / 90f) & 1) == 1) h = new Vector2(h.y, h.x);
            return 1;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override int Shape(out Vector2 c, out Vector2 h)
        {
            c = transform.position;
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            h = new Vector2(r, r);
            return 2;
        }
    }

    /// <summary>
    /// Has no shape here; it shows up only through Report, which names it in place of a merged
    /// child collider.
    /// </summary>
    public class CompositeCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 point { get; }
        public Vector2 normal { get; }
        internal ContactPoint2D(Vector2 point, Vector2 normal) { this.point = point; this.normal = normal; }
    }

    /// <summary>
    /// Holds only the other collider and one contact; Unity's Collision2D also has gameObject,
    /// rigidbody and relativeVelocity, and may list several contacts.
    /// </summary>
    public class Collision2D
    {
        public Collider2D collider { get; }
        public ContactPoint2D[] contacts { get; }

        internal Collision2D(Collider2D other, Vector2 point, Vector2 normal)
        {
            collider = other;
            contacts = new[] { new ContactPoint2D(point, normal) };
        }
    }

    /// <summary>
    /// Has no implicit bool conversion, distance or fraction, unlike Unity's RaycastHit2D; test
    /// collider for null instead.
    /// </summary>
    public struct RaycastHit2D
    {
        public Collider2D collider { get; }
        public Vector2 point { get; }
        public Vector2 normal { get; }

        internal RaycastHit2D(Collider2D c, Vector2 point, Vector2 normal)
        {
            collider = c; this.point = point; this.normal = normal;
        }
    }

    public static class Physics2D
    {
        public static bool queriesStartInColliders = true;

        const float Skin = 1e-4f, Touching = 1e-5f, Miss = 2f;
        static HashSet<(Collider2D, Collider2D)> overlapping = new HashSet<(Collider2D, Collider2D)>();

        class Entry
        {
            public Collider2D c; public Rigidbody2D rb; public bool dyn; public int k; public Vector2 p, h;
        }

        internal static void ResetState()
        {
            overlapping.Clear();
            queriesStartInColliders = true;
        }

        static bool Live(Collider2D c) => c != null && c.enabled && c.gameObject.activeInHierarchy;
        static bool Dyn(Rigidbody2D rb) => rb != null && rb.bodyType == RigidbodyType2D.Dynamic;

        public static bool Simulate(float step)
        {
            var bodies = new List<Rigidbody2D>();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (rb == null || !rb.gameObject.activeInHierarchy) continue;
                if (rb.bodyType == RigidbodyType2D.Dynamic) bodies.Add(rb);
                else if (rb.isKinematic) rb.transform.position += (Vector3)(rb.velocity * step);
            }
            // Only colliders with no Rigidbody2D above them become obstacles, so dynamic bodies
            // pass through colliders on kinematic bodies, which Unity would make them collide
            // with.
            var all = new List<Entry>();
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
            {
                if (!Live(c)) continue;
                var e = new Entry { c = c, rb = c.attachedRigidbody };
                e.dyn = Dyn(e.rb);
                e.k = c.Shape(out e.p, out e.h);
                all.Add(e);
            }
            // Balls never hit each other (the game keeps them on one layer that does not collide with itself).
            var obstacles = all.FindAll(e => e.rb == null && e.k != 0 && !e.c.isTrigger);
            var paths = new Dictionary<Rigidbody2D, List<Vector2>>();
            foreach (var rb in bodies)
            {
                var path = new List<Vector2> { rb.transform.position };
                // Only the body's own circle colliders are swept, so its box colliders pass
                // through obstacles, where Unity would stop them.
                Move(rb, step, all.FindAll(e => ReferenceEquals(e.rb, rb) && e.k == 2), obstacles, path);
                path.Add(rb.transform.position);
                paths[rb] = path;
            }
            foreach (var e in all)
                if (e.dyn && Live(e.c)) e.k = e.c.Shape(out e.p, out e.h);

            // Trigger pairs: one side on a moving body, at least one a trigger, touching anywhere on the path.
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
            {
                var a = all[i];
                if (!a.dyn || a.k == 0 || !paths.TryGetValue(a.rb, out var path) || !Live(a.c)) continue;
                Vector2 end = path[path.Count - 1], lo = a.p, hi = a.p;
                foreach (var q in path)
                {
                    Vector2 c = a.p + q - end;
                    lo = new Vector2(Math.Min(lo.x, c.x), Math.Min(lo.y, c.y));
                    hi = new Vector2(Math.Max(hi.x, c.x), Math.Max(hi.y, c.y));
                }
                lo -= a.h; hi += a.h;
                for (int j = 0; j < all.Count; j++)
                {
                    var b = all[j];
                    if (b.k == 0 || !(a.c.isTrigger || b.c.isTrigger) || b.dyn && j < i || ReferenceEquals(b.rb, a.rb)) continue;
                    if (b.p.x + b.h.x < lo.x || b.p.x - b.h.x > hi.x || b.p.y + b.h.y < lo.y || b.p.y - b.h.y > hi.y) continue;
                    bool hit = false; // along the whole path; against another moving body, its last part only
                    for (int s = b.dyn ? path.Count - 2 : 0; s + 1 < path.Count && !hit; s++)
                        hit = Touch(a.p + path[s] - end, a.p + path[s + 1] - end, a.k, a.h, b.k, b.p, b.h);
                    if (hit && Live(b.c)) now.Add((a.c, b.c));
                }
            }
            // Only OnTriggerEnter2D is sent; Unity also sends OnTriggerStay2D and OnTriggerExit2D,
            // which this stub never raises.
            var before = overlapping;
            overlapping = now;
            foreach (var (a, b) in now)
            {
                if (before.Contains((a, b)) || before.Contains((b, a)) || !Live(a) || !Live(b)) continue;
                Send(a, "OnTriggerEnter2D", b);
                Send(b, "OnTriggerEnter2D", a);
            }
            return true;
        }

        // Moves a dynamic body for dt, sweeping its solid circles against non-dynamic solid colliders.
        static void Move(Rigidbody2D rb, float dt, List<Entry> own, List<Entry> obstacles, List<Vector2> path)
        {
            var tr = rb.transform;
            for (int it = 0; it < 8 && dt > 0 && Dyn(rb) && rb.gameObject.activeInHierarchy; it++)
            {
                Vector2 v = rb.velocity, d = v * dt, n = Vector2.zero, centre = Vector2.zero;
                if (d.sqrMagnitude < 1e-12f) return;
                float best = Miss, r = 0;
                Collider2D me = null, other = null;
                foreach (var a in own)
                {
                    if (a.c.isTrigger || !Live(a.c)) continue;
                    a.c.Shape(out var ca, out var ha);
                    float x0 = Math.Min(ca.x, ca.x + d.x) - ha.x, x1 = Math.Max(ca.x, ca.x + d.x) + ha.x;
                    float y0 = Math.Min(ca.y, ca.y + d.y) - ha.x, y1 = Math.Max(ca.y, ca.y + d.y) + ha.x;
                    foreach (var b in obstacles)
                    {
                        if (b.p.x + b.h.x < x0 || b.p.x - b.h.x > x1 || b.p.y + b.h.y < y0 || b.p.y - b.h.y > y1 || b.c.isTrigger) continue;
                        float t = Sweep(ca - b.p, d, ha.x, b.k, b.h, out var nb);
                        if (t < best && Live(b.c)) { best = t; n = nb.normalized; me = a.c; other = b.c; centre = ca; r = ha.x; }
                    }
                }
                if (other == null) { tr.position += (Vector3)d; return; }
                Vector2 move = d * best + n * Skin;
                tr.position += (Vector3)move;
                path.Add(tr.position);
                // The velocity is reflected with no loss whatever the materials, whereas Unity's
                // default material does not bounce; at most eight bounces are handled per step.
                rb.velocity = v - 2 * Vector2.Dot(v, n) * n;
                Vector2 point = centre + d * best - n * r;
                var hit = Report(other);
                // Only OnCollisionEnter2D is sent, once per bounce; Unity's OnCollisionStay2D and
                // OnCollisionExit2D are never raised.
                Send(me, "OnCollisionEnter2D", new Collision2D(hit, point, n));
                Send(hit, "OnCollisionEnter2D", new Collision2D(me, point, -n));
                dt *= 1 - best;
            }
        }

        // A collider merged into a composite reports the composite, when there is one.
        static Collider2D Report(Collider2D c)
        {
            if (!c.usedByComposite) return c;
            var rb = c.attachedRigidbody;
            var cc = rb != null ? rb.GetComponent<CompositeCollider2D>() : null;
            return Live(cc) ? cc : c;
        }

        static void Send(Collider2D c, string message, object arg)
        {
            if (c == null) return;
            var go = c.gameObject;
            go.SendMessage(message, arg);
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, arg);
        }

        // Earliest fraction of d (0..1) at which a circle of radius r at p (relative to the obstacle)
        // touches the obstacle, with the normal towards the circle; Miss if none or moving away.
        static float Sweep(Vector2 p, Vector2 d, float r, int k, Vector2 h, out Vector2 n)
        {
            n = Vector2.zero;
            if (k == 2)
            {
                float R = r + h.x, m = p.magnitude;
                if (m < R + Touching) { n = m > 1e-6f ? p / m : -d.normalized; return Vector2.Dot(d, n) < 0 ? 0 : Miss; }
                float t = RayCircle(p, d, R);
                if (t <= 1) n = p + d * t;
                return t;
            }
            Vector2 o = p - new Vector2(Math.Clamp(p.x, -h.x, h.x), Math.Clamp(p.y, -h.y, h.y));
            float dist = o.magnitude;
            if (dist < r + Touching)
            {
                if (dist > 1e-6f) n = o / dist;
                else if (h.x - Math.Abs(p.x) < h.y - Math.Abs(p.y)) n = new Vector2(p.x < 0 ? -1 : 1, 0);
                else n = new Vector2(0, p.y < 0 ? -1 : 1);
                return Vector2.Dot(d, n) < 0 ? 0 : Miss;
            }
            if (!Slab(p, d, h + new Vector2(r, r), out float t0, out float t1, out n)) return Miss;
            float tq = Math.Max(t0, 0);
            if (tq > t1 || tq > 1) return Miss;
            Vector2 e = p + d * tq;
            if (Math.Abs(e.x) > h.x && Math.Abs(e.y) > h.y)
            {
                // rounded corner
                Vector2 q = p - new Vector2(e.x < 0 ? -h.x : h.x, e.y < 0 ? -h.y : h.y);
                float t = RayCircle(q, d, r);
                if (t <= 1) n = q + d * t;
                return t;
            }
            return t0 < 0 ? Miss : t0;
        }

        static float RayCircle(Vector2 p, Vector2 d, float R)
        {
            float a = Vector2.Dot(d, d), b = Vector2.Dot(p, d), disc = b * b - a * (Vector2.Dot(p, p) - R * R);
            if (a < 1e-12f || b >= 0 || disc < 0) return Miss;
            float t = (-b - MathF.Sqrt(disc)) / a;
            return t > 1 ? Miss : Math.Max(t, 0);
        }

        // Ray p + d t against the box of half extents e at the origin: entry/exit fractions and entry normal.
        static bool Slab(Vector2 p, Vector2 d, Vector2 e, out float t0, out float t1, out Vector2 n)
        {
            t0 = float.NegativeInfinity; t1 = float.PositiveInfinity; n = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                float pi = i == 0 ? p.x : p.y, di = i == 0 ? d.x : d.y, ei = i == 0 ? e.x : e.y;
                if (Math.Abs(di) < 1e-12f) { if (Math.Abs(pi) > ei) return false; continue; }
                float a = (-ei - pi) / di, b = (ei - pi) / di;
                if (a > b) (a, b) = (b, a);
                if (a > t0) { t0 = a; n = i == 0 ? new Vector2(di > 0 ? -1 : 1, 0) : new Vector2(0, di > 0 ? -1 : 1); }
                if (b < t1) t1 = b;
            }
            return t0 <= t1;
        }

        // Does shape a moved from a0 to a1 touch shape b? Box-circle pairs treat corners as square.
        static bool Touch(Vector2 a0, Vector2 a1, int ka, Vector2 ha, int kb, Vector2 pb, Vector2 hb)
        {
            Vector2 d = a1 - a0, p = a0 - pb;
            if (ka == 2 && kb == 2)
            {
                float dd = Vector2.Dot(d, d), t = dd > 0 ? Math.Clamp(-Vector2.Dot(p, d) / dd, 0f, 1f) : 0f, R = ha.x + hb.x;
                return (p + d * t).sqrMagnitude < R * R;
            }
            return Slab(p, d, ha + hb, out float t0, out float t1, out _) && t0 <= 1 && t1 >= 0;
        }

        static IEnumerable<Collider2D> Query(int layerMask)
        {
            foreach (var c in Object.FindObjectsOfType<Collider2D>())
                if (Live(c) && ((1 << c.gameObject.layer) & layerMask) != 0)
                    yield return c;
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            // Distance is capped at 1e5, where Unity allows an infinite ray.
            Vector2 u = direction.normalized, d = u * Math.Min(distance, 1e5f);
            if (u.sqrMagnitude == 0) return best;
            float bt = Miss;
            foreach (var c in Query(layerMask))
            {
                int k = c.Shape(out var cp, out var h);
                if (k == 0) continue;
                Vector2 p = origin - cp, n;
                float t;
                if (k == 2 ? p.sqrMagnitude < h.x * h.x : Math.Abs(p.x) < h.x && Math.Abs(p.y) < h.y)
                {
                    if (!queriesStartInColliders) continue;
                    t = 0; n = -u;
                }
                else if (k == 2) { t = RayCircle(p, d, h.x); n = (p + d * t).normalized; }
                else t = Slab(p, d, h, out float t0, out _, out n) && t0 >= 0 && t0 <= 1 ? t0 : Miss;
                if (t < bt) { bt = t; best = new RaycastHit2D(c, origin + d * t, n); }
            }
            return best;
        }

        /// <summary>
        /// A box counts once the point is within radius of it on both axes, so near its corners
        /// this reports boxes that Unity's exact test would not.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            var list = new List<Collider2D>();
            foreach (var c in Query(layerMask))
            {
                int k = c.Shape(out var cp, out var h);
                if (k != 0 && Touch(point, point, 2, new Vector2(radius, radius), k, cp, h)) list.Add(c);
            }
            return list.ToArray();
        }
    }
}
