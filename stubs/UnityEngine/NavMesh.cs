// Stand-in for the Unity engine (UnityEngine): NavMeshAgent as a plain walker going straight to its destination over the ground plane, NavMeshObstacle, NavMesh, NavMeshPath; no real navmesh.
using System;

namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public struct OffMeshLinkData
    {
        public Vector3 startPos;
        public Vector3 endPos;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        static readonly string[] areas = { "Walkable", "Not Walkable", "Jump" };
        /// <summary>Every point is on the navmesh: the answer is the point itself.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
        public static int GetNavMeshLayerFromName(string layerName) { return Array.IndexOf(areas, layerName); }
    }

    public class NavMeshObstacle : Behaviour
    {
        public bool carving;
    }

    /// <summary>Walks straight towards its destination at speed over the ground plane (its height is kept), facing where it goes,
    /// and stops at stoppingDistance. Paths are straight and complete; there are no off-mesh links.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public int avoidancePriority = 50;
        public bool autoTraverseOffMeshLink = true;
        [NonCloned] bool hasDestination, stopped;
        [NonCloned] Vector3 target, currentVelocity;

        // The engine refuses path calls on an agent that is disabled or inactive, with an error in the log.
        bool Ready(string call)
        {
            if (isActiveAndEnabled) return true;
            Debug.LogError("\"" + call + "\" can only be called on an active agent that has been placed on a NavMesh.");
            return false;
        }

        /// <summary>Sets a new straight path; a new path also ends a Stop.</summary>
        public bool SetDestination(Vector3 position)
        {
            if (!Ready("SetDestination")) return false;
            target = position; hasDestination = true; stopped = false;
            return true;
        }
        public Vector3 destination { get { return hasDestination ? target : transform.position; } }
        public void Stop() { if (Ready("Stop")) { stopped = true; currentVelocity = Vector3.zero; } }
        public void Resume() { if (Ready("Resume")) stopped = false; }
        public void ResetPath() { if (Ready("ResetPath")) Clear(); }
        /// <summary>Puts the agent at once at the position, without its path.</summary>
        public bool Warp(Vector3 newPosition)
        {
            if (!isActiveAndEnabled) return false;
            transform.position = newPosition; Clear();
            return true;
        }
        void Clear() { hasDestination = false; stopped = false; currentVelocity = Vector3.zero; }

        public bool hasPath { get { return hasDestination && isActiveAndEnabled; } }
        public bool pathPending { get { return false; } }
        public bool isOnNavMesh { get { return isActiveAndEnabled; } }
        public Vector3 velocity { get { return currentVelocity; } }
        /// <summary>The distance left to the destination over the ground plane (0 without a path).</summary>
        public float remainingDistance
        {
            get
            {
                if (!Ready("GetRemainingDistance")) return float.PositiveInfinity;
                return hasDestination ? Flat(target - transform.position).magnitude : 0f;
            }
        }
        /// <summary>A copy of the current path: from the agent straight to the destination, complete.</summary>
        public NavMeshPath path
        {
            get
            {
                return new NavMeshPath
                {
                    corners = hasDestination ? new[] { transform.position, target } : new Vector3[0],
                    status = NavMeshPathStatus.PathComplete,
                };
            }
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (!Ready("CalculatePath")) return false;
            path.corners = new[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        public bool isOnOffMeshLink { get { return false; } }
        public OffMeshLinkData currentOffMeshLinkData { get { return default(OffMeshLinkData); } }
        public void CompleteOffMeshLink() { }
        public void ActivateCurrentOffMeshLink(bool activated) { }

        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        // Disabling the agent drops its path, as in the engine.
        void OnDisable() { Clear(); }

        internal override void EngineUpdate()
        {
            currentVelocity = Vector3.zero;
            float dt = Time.deltaTime;
            if (!enabledField || !hasDestination || stopped || dt <= 0f) return;
            Vector3 to = Flat(target - transform.position);
            float dist = to.magnitude;
            if (dist <= stoppingDistance || dist < 1e-4f) return;
            // It comes to rest just inside stoppingDistance, so remainingDistance <= stoppingDistance holds on arrival.
            float step = Math.Min(speed * dt, Math.Min(dist, dist - stoppingDistance + 1e-3f));
            Vector3 dir = to / dist;
            transform.position += dir * step;
            transform.rotation = Quaternion.LookRotation(dir);
            currentVelocity = dir * (step / dt);
        }
    }
}
