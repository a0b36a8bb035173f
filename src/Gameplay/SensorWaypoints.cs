/*
 * Chooses patrol waypoints for its agent from the WaypointsManager, locking the chosen one and
 * releasing it when finished. PlanNextWaypoint releases the current waypoint, loads the available
 * list and drops the last visited entry. It then takes the first remaining entry, or a random one
 * when the spawn point asks for random patrol. Initialize must run first, since it stores the
 * manager used to load waypoints.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class SensorWaypoints : SensorBase
    {
        private WaypointsManager m_Manager;
        /// <summary>
        /// Reused buffer that is cleared before each load to avoid allocations.
        /// </summary>
        private List<Waypoint> m_AvailableWaypoints = new List<Waypoint>(64);
        private List<Waypoint> m_UsedWaypoints = new List<Waypoint>(64);
        /// <summary>
        /// Copy of the unfiltered list, used as a refill when filtering leaves nothing.
        /// </summary>
        private List<Waypoint> m_WorkingList = new List<Waypoint>(64);

        /// Propriedades
        //----------------------------------------------------------------------------

        public Waypoint CurrentWaypoint { get; private set; }

        /// <summary>
        /// Set when a waypoint is finished and excluded from the next plan unless it is the only
        /// choice.
        /// </summary>
        public Waypoint LastWaypoint { get; private set; }

        /// Métodos
        //----------------------------------------------------------------------------

        public SensorWaypoints(Agent agent) : base(agent) { }

        public bool HasPatrolWaypoints()
        {
            // Shares the buffer with PlanNextWaypoint, so calling this overwrites its last loaded
            // list.
            m_AvailableWaypoints.Clear();
            m_Manager.GetAvailableWaypoints(this.Owner, m_AvailableWaypoints);
            return !m_AvailableWaypoints.IsEmpty();
        }

        public bool PlanNextWaypoint()
        {
            // Releasing first frees the current waypoint and records it as LastWaypoint before the
            // new choice is made.
            FinishCurrentWaypoint();
            if (!LoadAvailableWaypoints())
                return false;

            int randomIndex = 0;
            if (IsRandomWaypointSelection())
                randomIndex = Random.Range(0, m_AvailableWaypoints.Count);

            this.CurrentWaypoint = m_AvailableWaypoints[randomIndex];
            // Locked through the director's manager so that other agents' loads can skip it.
            this.Owner.GameplayDirector.WaypointsManager.LockWaypoint(this.CurrentWaypoint, this.Owner);
            return true;
        }

        public void FinishCurrentWaypoint()
        {
            if (this.CurrentWaypoint == null)
                return;

            this.Owner.GameplayDirector.WaypointsManager.ReleaseWaypoint(this.CurrentWaypoint, this.Owner);
            this.LastWaypoint = this.CurrentWaypoint;
            this.CurrentWaypoint = null;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            m_Manager = this.Owner.GameplayDirector.WaypointsManager;
        }

        private bool IsRandomWaypointSelection()
        {
            // Random choice applies only when the spawn point is an EnemySpawnPoint with
            // IsRandomPatrol; otherwise the first available waypoint is taken.
            EnemySpawnPoint spawnPoint = this.Owner.SpawnPoint as EnemySpawnPoint;
            if (spawnPoint == null)
                return false;

            return spawnPoint.IsRandomPatrol;
        }

        private bool LoadAvailableWaypoints()
        {
            m_AvailableWaypoints.Clear();
            m_Manager.GetAvailableWaypoints(this.Owner, m_AvailableWaypoints);
            if (m_AvailableWaypoints.IsEmpty())
                return false;

            m_WorkingList.Clear();
            m_WorkingList.AddRange(m_AvailableWaypoints);
            int startIndex = m_AvailableWaypoints.Count;
            // Walks backward so removals do not shift entries still to be checked.
            while (startIndex-- > 0)
            {
                Waypoint waypoint = m_AvailableWaypoints[startIndex];
                if (m_UsedWaypoints.Contains(waypoint))
                    m_AvailableWaypoints.RemoveAt(startIndex);

                if (this.LastWaypoint == waypoint)
                    m_AvailableWaypoints.RemoveAt(startIndex);
            }

            // NOTE: caso não tenham waypoints disponíveis eu repopulo com
            // os waypoints em cache, o que significa que ele voltará a fazer
            // caminhos em waypoints que ele já usou
            if (m_AvailableWaypoints.IsEmpty())
                m_AvailableWaypoints.AddRange(m_WorkingList);
            // Always true here: an empty load returned false above, and a list emptied by
            // filtering is refilled; for example, with only waypoint A, which was also the last
            // one, filtering empties the list and A is restored.
            return true;            
        }
    }
}
