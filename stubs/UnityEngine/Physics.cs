// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal, Ignore }

    [Flags]
    public enum CollisionFlags { None = 0, Below = 4 }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Collider collider { get { return m_Collider; } }
        public float distance { get; set; }
    }

    /// <summary>A collider's world shape: an oriented box, or a capsule (a sphere when its segment is empty).</summary>
    internal struct Shape
    {
        public bool IsBox;
        public Vector3 Center;
        public Quaternion Rotation;
        public Vector3 Half;      // box half extents
        public Vector3 Axis;      // capsule axis (unit)
        public float HalfSegment; // capsule half segment length
        public float Radius;      // capsule radius
        public float Bound;       // bounding sphere radius around Center

        public float Sdf(Vector3 p)
        {
            if (IsBox)
            {
                var l = Quaternion.Inverse(Rotation) * (p - Center);
                float qx = Math.Abs(l.x) - Half.x, qy = Math.Abs(l.y) - Half.y, qz = Math.Abs(l.z) - Half.z;
                var outside = new Vector3(Math.Max(qx, 0f), Math.Max(qy, 0f), Math.Max(qz, 0f));
                return outside.magnitude + Math.Min(Math.Max(qx, Math.Max(qy, qz)), 0f);
            }
            float s = Mathf.Clamp(Vector3.Dot(p - Center, Axis), -HalfSegment, HalfSegment);
            return (p - (Center + Axis * s)).magnitude - Radius;
        }

        public float MinY
        {
            get
            {
                if (!IsBox)
                    return Center.y - Math.Abs(Axis.y) * HalfSegment - Radius;
                float extent = 0f;
                for (int i = 0; i < 3; i++)
                    extent += Math.Abs((Rotation * Unit(i)).y) * Get(Half, i);
                return Center.y - extent;
            }
        }

        internal static Vector3 Unit(int i) { return i == 0 ? Vector3.right : i == 1 ? Vector3.up : Vector3.forward; }
        internal static float Get(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }

        public static bool Overlap(Shape a, Shape b)
        {
            if ((a.Center - b.Center).magnitude > a.Bound + b.Bound)
                return false;
            if (!a.IsBox)
                return MinOnSegment(b, a) <= a.Radius;
            if (!b.IsBox)
                return MinOnSegment(a, b) <= b.Radius;
            return BoxBox(a, b);
        }

        // the least distance from other to the capsule's segment (the distance is convex along the segment)
        static float MinOnSegment(Shape other, Shape capsule)
        {
            float lo = -capsule.HalfSegment, hi = capsule.HalfSegment;
            for (int i = 0; i < 40 && hi - lo > 1E-04f; i++)
            {
                float m1 = lo + (hi - lo) / 3f, m2 = hi - (hi - lo) / 3f;
                if (other.Sdf(capsule.Center + capsule.Axis * m1) < other.Sdf(capsule.Center + capsule.Axis * m2))
                    hi = m2;
                else
                    lo = m1;
            }
            return other.Sdf(capsule.Center + capsule.Axis * ((lo + hi) * 0.5f));
        }

        static bool BoxBox(Shape a, Shape b)
        {
            var axesA = new Vector3[3];
            var axesB = new Vector3[3];
            for (int i = 0; i < 3; i++)
            {
                axesA[i] = a.Rotation * Unit(i);
                axesB[i] = b.Rotation * Unit(i);
            }
            var tests = new List<Vector3>(axesA);
            tests.AddRange(axesB);
            foreach (var u in axesA)
                foreach (var v in axesB)
                    tests.Add(Vector3.Cross(u, v));
            var d = b.Center - a.Center;
            foreach (var l in tests)
            {
                if (l.sqrMagnitude < 1E-08f)
                    continue;
                float ra = 0f, rb = 0f;
                for (int i = 0; i < 3; i++)
                {
                    ra += Math.Abs(Vector3.Dot(axesA[i], l)) * Get(a.Half, i);
                    rb += Math.Abs(Vector3.Dot(axesB[i], l)) * Get(b.Half, i);
                }
                if (Math.Abs(Vector3.Dot(d, l)) > ra + rb)
                    return false;
            }
            return true;
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Engine.SyncComponent(this);
            }
        }

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        internal override bool IsEnabledFlag { get { return m_Enabled; } }

        /// <summary>Enabled, on an active object of a loaded scene.</summary>
        internal bool IsLive { get { return m_EnabledState && !m_Destroyed; } }

        internal abstract Shape GetShape();

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
    }

    public class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape GetShape()
        {
            var t = transform;
            var half = Abs(Vector3.Scale(m_Size, t.lossyScale)) * 0.5f;
            return new Shape { IsBox = true, Center = t.TransformPoint(m_Center), Rotation = t.rotation, Half = half, Bound = half.magnitude };
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } }
        public float radius { get { return m_Radius; } }

        internal override Shape GetShape()
        {
            var t = transform;
            var s = Abs(t.lossyScale);
            float r = m_Radius * Math.Max(s.x, Math.Max(s.y, s.z));
            return new Shape { Center = t.TransformPoint(m_Center), Rotation = t.rotation, Axis = Vector3.up, Radius = r, Bound = r };
        }
    }

    /// <summary>A capsule along the object's up axis; Move stops at the ground (y = 0).</summary>
    public class CharacterController : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Height = 2f;
        [SerializeField] float m_Radius = 0.5f;
        Vector3 m_Velocity;
        int m_MoveFrame = -10;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public bool detectCollisions { get; set; } = true;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get { return Time.s_FrameCount - m_MoveFrame <= 1 ? m_Velocity : Vector3.zero; } }

        internal override Shape GetShape()
        {
            var t = transform;
            var s = Abs(t.lossyScale);
            float r = m_Radius * Math.Max(s.x, s.z);
            float half = Math.Max(m_Height * s.y * 0.5f, r);
            // The capsule tilts with the object's rotation here; Unity keeps a character
            // controller's capsule upright along world y.
            return new Shape { Center = t.TransformPoint(m_Center), Rotation = t.rotation, Axis = t.rotation * Vector3.up,
                HalfSegment = half - r, Radius = r, Bound = half };
        }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!IsLive)
            {
                Debug.LogError("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            var t = transform;
            var before = t.position;
            // The motion is applied unblocked: no collider stops it here, while Unity slides the
            // capsule along colliders it meets.
            t.position = before + motion;
            float bottom = GetShape().MinY;
            var flags = CollisionFlags.None;
            if (bottom < 0f)
                t.position += new Vector3(0f, -bottom, 0f);
            // Only Below is ever reported, and only from the ground plane; Unity also reports
            // Sides and Above against any collider.
            if (bottom < 1E-03f && motion.y <= 0f)
                flags = CollisionFlags.Below;
            isGrounded = flags == CollisionFlags.Below;
            float dt = Time.deltaTime;
            m_Velocity = dt > 0f ? (t.position - before) / dt : Vector3.zero;
            m_MoveFrame = Time.s_FrameCount;
            return flags;
        }
    }

    /// <summary>A non-kinematic body with gravity falls until its colliders reach the ground (y = 0).</summary>
    public class Rigidbody : Component
    {
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;

        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        Vector3 m_Velocity;

        internal override void EngineTick()
        {
            if (m_IsKinematic)
                return;
            // The body steps once a frame with the frame time, gravity is fixed at 9.81 and only
            // the ground plane stops it; Unity steps on its fixed timestep with Physics.gravity
            // and collides with every collider.
            float dt = Time.deltaTime;
            var v = m_Velocity;
            if (m_UseGravity)
                v.y -= 9.81f * dt;
            var t = transform;
            t.position += v * dt;
            float bottom = t.position.y;
            foreach (var c in GetComponentsInChildren<Collider>())
                if (c.IsLive && !c.isTrigger)
                    bottom = Math.Min(bottom, c.GetShape().MinY);
            if (bottom < 0f)
            {
                t.position += new Vector3(0f, -bottom, 0f);
                v = Vector3.zero;
            }
            m_Velocity = v;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        struct Pair : IEquatable<Pair>
        {
            public readonly Collider A, B;
            public Pair(Collider a, Collider b) { A = a; B = b; }
            public bool Equals(Pair other) { return ReferenceEquals(A, other.A) && ReferenceEquals(B, other.B); }
            public override bool Equals(object obj) { return obj is Pair && Equals((Pair)obj); }
            public override int GetHashCode()
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(A) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(B);
            }
        }

        static readonly HashSet<Pair> s_Ignored = new HashSet<Pair>();
        static HashSet<Pair> s_Touching = new HashSet<Pair>();

        internal static void ResetState()
        {
            s_Ignored.Clear();
            s_Touching = new HashSet<Pair>();
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            // Since no contacts are simulated, ignored pairs only suppress trigger messages here;
            // in Unity they also stop collisions.
            if (ignore)
            {
                s_Ignored.Add(new Pair(collider1, collider2));
                s_Ignored.Add(new Pair(collider2, collider1));
            }
            else
            {
                s_Ignored.Remove(new Pair(collider1, collider2));
                s_Ignored.Remove(new Pair(collider2, collider1));
            }
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (var hit in Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction, false))
            {
                if (!found || hit.distance < hitInfo.distance)
                    hitInfo = hit;
                found = true;
            }
            return found;
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Cast(origin, 0f, direction, maxDistance, layerMask, queryTriggerInteraction, false), results);
        }

        /// <summary>Colliders the sphere overlaps at the start are hits at distance 0, as in Unity.</summary>
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Cast(origin, radius, direction, maxDistance, layerMask, queryTriggerInteraction, true), results);
        }

        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers,
            QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            int count = 0;
            foreach (var c in Candidates(layerMask, queryTriggerInteraction))
            {
                if (count >= results.Length)
                    break;
                if (c.GetShape().Sdf(position) <= radius)
                    results[count++] = c;
            }
            return count;
        }

        static int Fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            int count = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < count; i++)
                results[i] = hits[i];
            return count;
        }

        static IEnumerable<Collider> Candidates(int layerMask, QueryTriggerInteraction query)
        {
            foreach (var c in Engine.s_Colliders.ToArray())
            {
                if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                if (c.isTrigger && query == QueryTriggerInteraction.Ignore)
                    continue;
                yield return c;
            }
        }

        // sphere tracing along the ray against each collider's distance function
        static List<RaycastHit> Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask,
            QueryTriggerInteraction query, bool initialOverlapHits)
        {
            var hits = new List<RaycastHit>();
            var dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
                return hits;
            foreach (var c in Candidates(layerMask, query))
            {
                var shape = c.GetShape();
                float along = Mathf.Clamp(Vector3.Dot(shape.Center - origin, dir), 0f, maxDistance);
                if ((origin + dir * along - shape.Center).magnitude > shape.Bound + radius)
                    continue;
                if (shape.Sdf(origin) - radius <= 0f)
                {
                    if (initialOverlapHits)
                        hits.Add(new RaycastHit { m_Collider = c, distance = 0f });
                    continue;
                }
                float t = 0f, end = Math.Min(maxDistance, along + shape.Bound + radius);
                for (int i = 0; i < 200 && t <= end; i++)
                {
                    var p = origin + dir * t;
                    float d = shape.Sdf(p) - radius;
                    if (d < 1E-04f)
                    {
                        hits.Add(new RaycastHit { m_Collider = c, distance = t });
                        break;
                    }
                    t += d;
                }
            }
            return hits;
        }

        /// <summary>Enter/Stay/Exit between every trigger collider and the non-trigger colliders overlapping it.</summary>
        internal static void UpdateTriggers()
        {
            var live = new List<Collider>();
            var shapes = new List<Shape>();
            foreach (var c in Engine.s_Colliders.ToArray())
            {
                if (!c.IsLive)
                    continue;
                live.Add(c);
                shapes.Add(c.GetShape());
            }
            var now = new HashSet<Pair>();
            // No Rigidbody is needed on either side here; Unity sends trigger messages only when
            // one of the two has a Rigidbody or CharacterController.
            for (int i = 0; i < live.Count; i++)
            {
                if (!live[i].isTrigger)
                    continue;
                for (int j = 0; j < live.Count; j++)
                {
                    var other = live[j];
                    // Two triggers never message each other here, though Unity sends them messages
                    // when one has a Rigidbody.
                    if (other.isTrigger || other.gameObject == live[i].gameObject)
                        continue;
                    var pair = new Pair(live[i], other);
                    if (!s_Ignored.Contains(pair) && Shape.Overlap(shapes[i], shapes[j]))
                        now.Add(pair);
                }
            }
            var before = s_Touching;
            s_Touching = now;
            foreach (var pair in before)
                if (!now.Contains(pair))
                    Notify(pair, Engine.Msg.OnTriggerExit);
            foreach (var pair in now)
                if (!before.Contains(pair))
                    Notify(pair, Engine.Msg.OnTriggerEnter);
            foreach (var pair in now)
                if (before.Contains(pair))
                    Notify(pair, Engine.Msg.OnTriggerStay);
        }

        static void Notify(Pair pair, Engine.Msg msg)
        {
            Send(pair.A, pair.B, msg);
            Send(pair.B, pair.A, msg);
        }

        static void Send(Collider receiver, Collider other, Engine.Msg msg)
        {
            if (receiver.m_Destroyed || receiver.gameObject.m_Destroyed)
                return;
            // Messages reach only the collider's own object; Unity also sends them to the object
            // holding the attached Rigidbody.
            foreach (var c in receiver.gameObject.m_Components.ToArray())
                if (c.m_Awoken && !c.m_Destroyed)
                    Engine.Send(c, msg, other);
        }
    }
}
