/*
 * Gathers the level's patrol waypoints once, when the manager is initialized, and answers an
 * agent's query with the waypoints it owns, minus those another agent has locked. The lock state
 * lives on each PatrolWaypoint, and this class only passes lock and release calls on to it.
 * Waypoints of any other kind are filtered out at initialization and ignored by lock and release.
 */
using System.Collections.Generic;

namespace Game.Gameplay
{
    /// <summary>
    /// Hands out the level's patrol waypoints: an agent gets those it owns that no other agent has
    /// locked, and locks the one it walks to.
    /// </summary>
    public class WaypointsManager : GameplayManager
    {
        private readonly List<PatrolWaypoint> m_PatrolWaypoints = new List<PatrolWaypoint>(32);

        /// <summary>
        /// Appends to result without clearing it, so earlier entries stay. A waypoint the agent
        /// locked itself still counts as available.
        /// </summary>
        public void GetAvailableWaypoints(Agent agent, List<Waypoint> result)
        {
            for (int i = 0; i < m_PatrolWaypoints.Count; i++)
            {
                PatrolWaypoint waypoint = m_PatrolWaypoints[i];
                if (!waypoint.IsOwner(agent))
                {
                    continue;
                }

                if (waypoint.IsLocked && !waypoint.IsLockOwner(agent))
                {
                    continue;
                }

                result.Add(waypoint);
            }
        }

        public void LockWaypoint(Waypoint waypoint, Agent agent)
        {
            var patrolWaypoint = waypoint as PatrolWaypoint;
            if (patrolWaypoint != null)
            {
                patrolWaypoint.Lock(agent);
            }
        }

        public void ReleaseWaypoint(Waypoint waypoint, Agent agent)
        {
            var patrolWaypoint = waypoint as PatrolWaypoint;
            if (patrolWaypoint != null)
            {
                patrolWaypoint.ReleaseLock(agent);
            }
        }

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            foreach (Waypoint waypoint in director.Waypoints)
            {
                m_PatrolWaypoints.AddNotNull(waypoint as PatrolWaypoint);
            }
        }
    }
}
