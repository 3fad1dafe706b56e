// Stand-in for UnityEngine.AI (no Unity here): a NavMeshAgent walks straight towards its destination at its speed; there is no navigation mesh, so no off-mesh links.
using System;

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public enum OffMeshLinkType { LinkTypeManual = 0, LinkTypeDropDown = 1, LinkTypeJumpAcross = 2 }

    public enum NavMeshObstacleShape { Capsule = 0, Box = 1 }

    public struct OffMeshLinkData
    {
        public Vector3 startPos { get; internal set; }
        public Vector3 endPos { get; internal set; }
        public bool valid { get; internal set; }
        public bool activated { get; internal set; }
        public OffMeshLinkType linkType { get; internal set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] points = new Vector3[0];

        public Vector3[] corners { get { return (Vector3[])points.Clone(); } }
        public NavMeshPathStatus status { get; internal set; }
        public void ClearCorners() { points = new Vector3[0]; }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 m_Destination;
        bool m_HasPath;
        static bool hooked;

        public NavMeshAgent()
        {
            if (hooked) return;
            hooked = true;
            Engine.AfterUpdate += Tick;
        }

        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int areaMask { get; set; } = -1;
        public int avoidancePriority { get; set; } = 50;
        public bool isStopped { get; set; }
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public Vector3 velocity { get; set; }

        /// <summary>
        /// With no mesh, an agent counts as on it whenever it is active and enabled, whereas Unity
        /// answers false for an agent not standing on a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return new OffMeshLinkData(); } }
        public OffMeshLinkData nextOffMeshLinkData { get { return new OffMeshLinkData(); } }
        public bool hasPath { get { return m_HasPath; } }
        /// <summary>
        /// A path is never pending here, because SetDestination stores the straight-line target at
        /// once; in Unity the path is computed over later frames and pathPending stays true until
        /// it is ready.
        /// </summary>
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public Vector3 nextPosition { get { return transform.position; } set { if (updatePosition) transform.position = value; } }
        public Vector3 steeringTarget { get { return m_HasPath ? m_Destination : transform.position; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance { get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; } }

        // The straight line from the agent to its destination.
        public NavMeshPath path
        {
            get
            {
                var p = new NavMeshPath();
                if (m_HasPath) p.points = new[] { transform.position, m_Destination };
                return p;
            }
            set
            {
                if (value != null && value.points.Length > 0) SetDestination(value.points[value.points.Length - 1]);
                else ResetPath();
            }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public bool SetPath(NavMeshPath p)
        {
            path = p;
            return m_HasPath;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            velocity = Vector3.zero;
        }

        public void Move(Vector3 offset)
        {
            if (isActiveAndEnabled && updatePosition) transform.position += offset;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            ResetPath();
            return true;
        }

        public void CompleteOffMeshLink() { }

        static void Tick()
        {
            float dt = Time.deltaTime;
            foreach (NavMeshAgent a in Engine.Live<NavMeshAgent>())
            {
                if (!a.enabledFlag || !a.m_HasPath || a.isStopped) continue;
                Transform t = a.transform;
                Vector3 to = a.m_Destination - t.position;
                float dist = to.magnitude;
                // Full speed is reached at once and the rotation snaps to the direction of travel,
                // so acceleration, angularSpeed and autoBraking are ignored here; Unity's agent
                // speeds up, turns and slows near the end by those settings.
                float step = Math.Min(a.speed * dt, dist - a.stoppingDistance);
                if (dt <= 0f || step <= 0f) { a.velocity = Vector3.zero; continue; }
                Vector3 dir = to / dist;
                a.velocity = dir * (step / dt);
                if (a.updatePosition) t.position += dir * step;
                Vector3 flat = new Vector3(dir.x, 0f, dir.z);
                if (a.updateRotation && flat.sqrMagnitude > 1e-8f) t.rotation = Quaternion.LookRotation(flat);
            }
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 velocity { get; set; }
    }
}
