// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_Corners = new Vector3[0];

        public NavMeshPath() { }

        public Vector3[] corners { get { return m_Corners; } }
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    /// <summary>The whole world is walkable: positions sample to themselves, paths are straight.</summary>
    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// maxDistance and areaMask are ignored and the answer is always true. In Unity, this
        /// returns false when no NavMesh point lies within maxDistance.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        /// <summary>
        /// areaMask is ignored here, unlike Unity, where only areas in the mask may carry the path.
        /// </summary>
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_Corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public sealed class OffMeshLink : Behaviour
    {
    }

    public struct OffMeshLinkData
    {
        public Vector3 endPos { get { return Vector3.zero; } }
        public OffMeshLink offMeshLink { get { return null; } }
    }

    /// <summary>Walks straight (on its own height) to the destination at its speed each frame; never on an off-mesh link.</summary>
    public sealed class NavMeshAgent : Behaviour
    {
        [SerializeField] float m_Speed = 3.5f;
        [SerializeField] int m_AreaMask = NavMesh.AllAreas;
        Vector3 m_Destination;
        bool m_HasPath;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public int areaMask { get { return m_AreaMask; } }
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        public bool SetDestination(Vector3 target)
        {
            if (!m_EnabledState)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void CompleteOffMeshLink() { }

        internal override void EngineDisable()
        {
            m_HasPath = false;
        }

        internal override void EngineTick()
        {
            if (!m_HasPath || isStopped)
                return;
            var t = transform;
            var offset = Flat(m_Destination - t.position);
            float distance = offset.magnitude;
            float dt = Time.deltaTime;
            if (distance <= 1E-03f)
            {
                m_HasPath = false;
                return;
            }
            if (dt <= 0f)
                return;
            var step = offset * (Math.Min(m_Speed * dt, distance) / distance);
            if (updatePosition)
                t.position += step;
            if (updateRotation)
                t.rotation = Quaternion.LookRotation(offset);
        }
    }
}
