// Part of the engine stand-in: colliders with bounds, Rigidbody as data, raycasts and overlap tests, trigger/collision messages (no dynamics).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum CollisionDetectionMode { Discrete = 0, Continuous = 1, ContinuousDynamic = 2, ContinuousSpeculative = 3 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Collider : Component
    {
        [SerializeField] internal bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;
        public bool enabled { get { Engine.CheckThread("get_enabled"); return m_Enabled; } set { Engine.CheckThread("set_enabled"); m_Enabled = value; } }
        public bool isTrigger { get => m_IsTrigger; set => m_IsTrigger = value; }
        public float contactOffset { get; set; } = 0.01f;
        public Rigidbody attachedRigidbody => (Rigidbody)m_GO.InParents(typeof(Rigidbody), true).FirstOrDefault();
        public Bounds bounds => WorldBounds();
        public Vector3 ClosestPoint(Vector3 position) => bounds.ClosestPoint(position);
        public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            return Physics.Hit(this, ray.origin, ray.direction.normalized, maxDistance, ref hitInfo);
        }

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

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        public bool convex;
    }

    public struct JointSpring { public float spring, damper, targetPosition; }
    public struct WheelHit { public Vector3 point, normal, forwardDir, sidewaysDir; public float force, forwardSlip, sidewaysSlip; public Collider collider; }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, suspensionDistance = 0.3f, mass = 1f, motorTorque, brakeTorque, steerAngle, forceAppPointDistance, wheelDampingRate = 0.25f;
        public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f, targetPosition = 0.5f };
        public bool isGrounded => false;
        public float rpm => 0f;
        public bool GetGroundHit(out WheelHit hit) { hit = default; return false; }
        public void GetWorldPose(out Vector3 pos, out Quaternion quat) { pos = m_GO.m_Transform.Point(center); quat = m_GO.m_Transform.WorldRot(); }
        internal override Bounds LocalBox => new Bounds(center, Vector3.one * (2f * radius));
    }

    /// <summary>Data only: velocity is kept (AddForce changes it) but nothing moves the body.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public bool detectCollisions { get; set; } = true;
        public bool freezeRotation { get => (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation; set => constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 centerOfMass { get; set; }
        public Vector3 worldCenterOfMass => m_GO.m_Transform.Point(centerOfMass);
        public RigidbodyInterpolation interpolation { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public float sleepThreshold { get; set; } = 0.005f;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z), ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode) => AddForce(new Vector3(x, y, z), mode);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            float m = mass > 0f ? mass : 1f, dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (dt / m); break;
                case ForceMode.Acceleration: velocity += force * dt; break;
                case ForceMode.Impulse: velocity += force / m; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.TransformDirection(force), mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { }
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force) { }
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force) => AddForce(force, mode);
        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        public void Sleep() { }
        public void WakeUp() { }
        public bool IsSleeping() => false;
        public void ResetCenterOfMass() => centerOfMass = Vector3.zero;
        public void ResetInertiaTensor() { }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Collider thisCollider { get; internal set; }
        public Collider otherCollider { get; internal set; }
        public float separation { get; internal set; }
    }

    public class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        public Collider collider => m_Collider;
        public Rigidbody rigidbody => m_Rigidbody;
        public GameObject gameObject => m_Rigidbody != null ? m_Rigidbody.gameObject : m_Collider.gameObject;
        public Transform transform => m_Rigidbody != null ? m_Rigidbody.transform : m_Collider.transform;
        public Vector3 relativeVelocity { get; internal set; }
        public Vector3 impulse => Vector3.zero;
        public ContactPoint[] contacts => new ContactPoint[0];
        public int contactCount => 0;
        public ContactPoint GetContact(int index) => throw new ArgumentOutOfRangeException(nameof(index));
        public int GetContacts(ContactPoint[] contacts) => 0;
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider => m_Collider;
        public Transform transform => m_Collider != null ? m_Collider.transform : null;
        public Rigidbody rigidbody => m_Collider != null ? m_Collider.attachedRigidbody : null;
        public Vector3 barycentricCoordinate { get; set; }
        public int triangleIndex => -1;
        public Vector2 textureCoord => Vector2.zero;
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = -5, AllLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool autoSimulation { get; set; } = true;
        public static float defaultContactOffset { get; set; } = 0.01f;

        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        static readonly bool[,] s_IgnoreLayers = new bool[32, 32];
        static readonly HashSet<(Collider, Collider)> s_IgnorePairs = new HashSet<(Collider, Collider)>();
        static Dictionary<(Collider, Collider), bool> s_Contacts = new Dictionary<(Collider, Collider), bool>(); // pair -> is trigger

        internal static void Reset()
        {
            s_Colliders.Clear(); s_IgnorePairs.Clear(); s_Contacts.Clear();
            Array.Clear(s_IgnoreLayers, 0, s_IgnoreLayers.Length);
            gravity = new Vector3(0f, -9.81f, 0f); queriesHitTriggers = true;
        }

        public static void IgnoreLayerCollision(int layer1, int layer2) => IgnoreLayerCollision(layer1, layer2, true);
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { s_IgnoreLayers[layer1, layer2] = s_IgnoreLayers[layer2, layer1] = ignore; }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => s_IgnoreLayers[layer1, layer2];
        public static void IgnoreCollision(Collider collider1, Collider collider2) => IgnoreCollision(collider1, collider2, true);
        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
        {
            var k = Key(collider1, collider2);
            if (ignore) s_IgnorePairs.Add(k); else s_IgnorePairs.Remove(k);
        }
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2) => s_IgnorePairs.Contains(Key(collider1, collider2));
        public static void SyncTransforms() { }
        public static void Simulate(float step) => Simulate();

        static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
        static bool IsLive(Collider c) => !c.m_Destroyed && c.m_Enabled && Engine.MessagesOn(c.m_GO) && c.m_GO.ActiveInHierarchy;
        static List<Collider> Live()
        {
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            return s_Colliders.Where(IsLive).ToList();
        }

        // ---- raycasts ----
        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) => Raycast(origin, direction, out _, maxDistance, layerMask, queryTriggerInteraction);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(origin, direction, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal);
        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        /// <summary>Nearest collider (bounds) on the layers that the ray enters from outside within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var all = RaycastAll(origin, direction, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = all.Length > 0 ? all[0] : default;
            return all.Length > 0;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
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
        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
            => Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask, QueryTriggerInteraction.UseGlobal);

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
        public static Collider[] OverlapSphere(Vector3 position, float radius) => OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) => OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal);
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            Engine.CheckThread("OverlapSphere");
            return Live().Where(c => (layerMask & (1 << c.m_GO.m_Layer)) != 0 && (!c.isTrigger || HitsTriggers(queryTriggerInteraction)) && SphereTouches(c, position, radius)).ToArray();
        }
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => OverlapSphere(position, radius, layerMask, queryTriggerInteraction).Length > 0;
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            var box = new Bounds(center, halfExtents * 2f);
            return Live().Where(c => (layerMask & (1 << c.m_GO.m_Layer)) != 0 && (!c.isTrigger || HitsTriggers(queryTriggerInteraction)) && c.WorldBounds().Intersects(box)).ToArray();
        }

        static bool SphereTouches(Collider c, Vector3 p, float r)
        {
            if (c is SphereCollider s) return (s.WorldCenter - p).sqrMagnitude <= (r + s.WorldRadius) * (r + s.WorldRadius);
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
                    if (lo[i].x > hi[j].x || hi[i].x < lo[j].x || lo[i].y > hi[j].y || hi[i].y < lo[j].y || lo[i].z > hi[j].z || hi[i].z < lo[j].z) continue;
                    Collider a = live[i], b = live[j];
                    var key = Key(a, b);
                    if (s_IgnoreLayers[a.m_GO.m_Layer, b.m_GO.m_Layer] || s_IgnorePairs.Contains(key)) continue;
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
            SendTo(a, ra, msg, trigger ? (object)b : new Collision { m_Collider = b, m_Rigidbody = rb, relativeVelocity = (rb != null ? rb.velocity : Vector3.zero) - (ra != null ? ra.velocity : Vector3.zero) });
            SendTo(b, rb, msg, trigger ? (object)a : new Collision { m_Collider = a, m_Rigidbody = ra, relativeVelocity = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero) });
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
