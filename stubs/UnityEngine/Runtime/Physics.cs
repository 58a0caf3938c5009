// Part of the engine stand-in: colliders with bounds, Rigidbody as data, raycasts and overlap tests, trigger/collision messages (no dynamics).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Collide = 2 }
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get { Engine.CheckThread("get_enabled"); return m_Enabled; } set { Engine.CheckThread("set_enabled"); m_Enabled = value; } }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public Rigidbody attachedRigidbody => (Rigidbody)m_GO.InParents(typeof(Rigidbody), true).FirstOrDefault();
        public Bounds bounds => WorldBounds();
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

        /// <summary>The collider's box in its own space (unit box unless a subclass says otherwise).</summary>
        internal virtual Bounds LocalBox => new Bounds(Vector3.zero, Vector3.one);
        /// <summary>World axis-aligned box around the local box as the transform places it.</summary>
        internal virtual Bounds WorldBounds()
        {
            var t = m_GO.m_Transform; var lb = LocalBox;
            Quaternion r = t.WorldRot(); Vector3 s = t.WorldScale(), e = lb.extents;
            Vector3 ax = r * new Vector3(e.x * s.x, 0, 0), ay = r * new Vector3(0, e.y * s.y, 0), az = r * new Vector3(0, 0, e.z * s.z);
            var ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.Point(lb.center), ext * 2f);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox => new Bounds(center, size);
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal float WorldRadius { get { var s = m_GO.m_Transform.WorldScale(); return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
        internal Vector3 WorldCenter => m_GO.m_Transform.Point(center);
        internal override Bounds WorldBounds() => new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius));
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        internal override Bounds LocalBox
        {
            get
            {
                float d = 2f * radius, h = Mathf.Max(height, d);
                return new Bounds(center, new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d));
            }
        }
    }

    /// <summary>
    /// No mesh is kept, so bounds, raycasts, overlaps and contacts use the inherited unit box
    /// placed by the transform, unlike Unity, where the assigned mesh gives the shape.
    /// </summary>
    public class MeshCollider : Collider { }

    public struct JointSpring { public float spring, damper, targetPosition; }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f, mass = 1f;
        public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * (2f * radius));
    }

    /// <summary>Data only: velocity is kept but nothing moves the body.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
    }

    /// <summary>
    /// Carries only the other collider, its rigidbody and the relative velocity, with no contact
    /// points or impulse, unlike Unity's Collision.
    /// </summary>
    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        public GameObject gameObject => m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject;
        public Transform transform => m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>(); // pair -> is trigger

        internal static void Reset()
        {
            s_Colliders.Clear(); s_Contacts.Clear();
            gravity = new Vector3(0f, -9.81f, 0f); queriesHitTriggers = true;
        }

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        static bool IsLive(Collider c) => !c.m_Destroyed && c.m_Enabled && Engine.MessagesOn(c.m_GO) && c.m_GO.ActiveInHierarchy;
        static List<Collider> Live()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            return s_Colliders.Where(IsLive).ToList();
        }

        // ---- raycasts ----
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        /// <summary>Nearest collider (bounds) on the layers that the ray enters from outside within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var all = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        /// <summary>
        /// Hits come back sorted nearest first, whereas Unity leaves the order of RaycastAll
        /// results unspecified.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Engine.CheckThread("Raycast");
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits.ToArray();
            var dir = direction.normalized;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.m_GO.m_Layer)) == 0 || (c.isTrigger && !HitsTriggers(queryTriggerInteraction))) continue;
                var h = default(RaycastHit);
                if (Hit(c, origin, dir, maxDistance, ref h)) hits.Add(h);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        static bool HitsTriggers(QueryTriggerInteraction q) => q == QueryTriggerInteraction.Collide || (q == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);

        /// <summary>Ray (unit dir) against one collider; no hit when the ray starts inside, as in Unity.</summary>
        internal static bool Hit(Collider c, Vector3 o, Vector3 d, float maxDistance, ref RaycastHit hit)
        {
            float t; Vector3 n;
            if (c is SphereCollider s)
            {
                Vector3 oc = o - s.WorldCenter; float r = s.WorldRadius;
                float b = Vector3.Dot(oc, d), cc = oc.sqrMagnitude - r * r, disc = b * b - cc;
                if (cc < 0f || disc < 0f) return false;
                t = -b - Mathf.Sqrt(disc);
                if (t < 0f) return false;
                n = (o + d * t - s.WorldCenter).normalized;
            }
            else
            {
                // Boxes, capsules, wheels and mesh colliders are tested as their world
                // axis-aligned bounds, so a rotated box or a capsule is hit at its enclosing box,
                // unlike Unity, which tests the real shape; the normal is always along one world
                // axis.
                var bb = c.WorldBounds(); Vector3 lo = bb.min, hi = bb.max;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0f;
                for (int i = 0; i < 3; i++)
                {
                    if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    float near = Mathf.Min(t1, t2), far = Mathf.Max(t1, t2);
                    if (near > tmin) { tmin = near; axis = i; sign = d[i] > 0 ? -1f : 1f; }
                    tmax = Mathf.Min(tmax, far);
                }
                if (axis < 0 || tmin > tmax || tmin < 0f) return false;
                t = tmin;
                n = Vector3.zero; n[axis] = sign;
            }
            if (t > maxDistance) return false;
            hit = new RaycastHit { m_Collider = c, point = o + d * t, normal = n, distance = t };
            return true;
        }

        // ---- overlaps ----
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            Engine.CheckThread("OverlapSphere");
            return Live().Where(c => (layerMask & (1 << c.m_GO.m_Layer)) != 0 && (!c.isTrigger || HitsTriggers(queryTriggerInteraction)) && SphereTouches(c, position, radius)).ToArray();
        }

        static bool SphereTouches(Collider c, Vector3 p, float r)
        {
            if (c is SphereCollider s) return (s.WorldCenter - p).sqrMagnitude <= (r + s.WorldRadius) * (r + s.WorldRadius);
            // Non-sphere colliders count by their axis-aligned bounds, so a rotated box or a
            // capsule can be reported where Unity, testing the true shape, would not.
            return c.WorldBounds().SqrDistance(p) <= r * r;
        }
        // ---- contacts, once per FixedUpdate ----
        /// <summary>Finds overlapping pairs (one side with a Rigidbody, as Unity needs) and sends Enter/Stay/Exit messages.</summary>
        internal static void Simulate()
        {
            var live = Live();
            int n = live.Count;
            var lo = new Vector3[n]; var hi = new Vector3[n]; var rbs = new Rigidbody[n];
            for (int i = 0; i < n; i++) { var b = live[i].WorldBounds(); lo[i] = b.min; hi[i] = b.max; rbs[i] = live[i].attachedRigidbody; }
            var now = new Dictionary<(Collider, Collider), bool>();
            for (int i = 0; i < n; i++)
            {
                var ra = rbs[i];
                if (ra is null || !ra.detectCollisions) continue;
                for (int j = 0; j < n; j++)
                {
                    var rb = rbs[j];
                    if (i == j || ReferenceEquals(ra, rb) || (!(rb is null) && j < i)) continue;
                    // A pair counts once their axis-aligned bounds overlap, touching faces
                    // included, and nothing pushes them apart, unlike Unity, where the shapes must
                    // actually meet and dynamic bodies are separated.
                    if (lo[i].x > hi[j].x || hi[i].x < lo[j].x || lo[i].y > hi[j].y || hi[i].y < lo[j].y || lo[i].z > hi[j].z || hi[i].z < lo[j].z) continue;
                    Collider a = live[i], b = live[j];
                    var key = Key(a, b);
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (!trigger && ra.isKinematic && (rb is null || rb.isKinematic)) continue;
                    if ((a is SphereCollider sa && !SphereTouches(b, sa.WorldCenter, sa.WorldRadius)) || (b is SphereCollider sb && !SphereTouches(a, sb.WorldCenter, sb.WorldRadius))) continue;
                    now[key] = trigger;
                }
            }
            var before = s_Contacts;
            s_Contacts = now;
            foreach (var kv in now) Send(kv.Key, kv.Value, before.ContainsKey(kv.Key) ? "Stay" : "Enter");
            foreach (var kv in before)
                if (!now.ContainsKey(kv.Key) && IsLive(kv.Key.Item1) && IsLive(kv.Key.Item2)) Send(kv.Key, kv.Value, "Exit");
        }

        static void Send((Collider, Collider) pair, bool trigger, string phase)
        {
            var (a, b) = pair;
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
            SendTo(a, ra, msg, trigger ? b : new Collision { m_Collider = b, m_Rigidbody = rb, relativeVelocity = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero) });
            SendTo(b, rb, msg, trigger ? a : new Collision { m_Collider = a, m_Rigidbody = ra, relativeVelocity = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero) });
        }
        /// <summary>To every script on the collider's object, and on its rigidbody's object when that is another one.</summary>
        static void SendTo(Collider c, Rigidbody body, string msg, object arg)
        {
            var targets = new List<GameObject> { c.m_GO };
            if (body != null && body.m_GO != c.m_GO) targets.Add(body.m_GO);
            foreach (var go in targets)
                if (Engine.MessagesOn(go) && go.ActiveInHierarchy)
                    foreach (var comp in go.m_Components.ToArray())
                        if (comp is MonoBehaviour mb && !mb.m_Destroyed) Engine.CallMessage(mb, msg, arg, true);
        }
    }
}
