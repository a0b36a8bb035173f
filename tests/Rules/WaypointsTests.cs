/*
 * Checks patrol waypoint ownership and locking through WaypointsManager and the waypoints
 * themselves, and checks next-waypoint planning through a guard's SensorWaypoints. Each test
 * starts a fresh level and looks up the two named waypoints. The helper returns one availability
 * query as a list.
 */
using System.Collections.Generic;
using Game.Gameplay;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// PatrolWaypoint, WaypointsManager and SensorWaypoints planning. The level on Normal: the
    /// patrolling guard owns both patrol waypoints and walks to the northern one, which it holds
    /// locked; the other guard owns none. No frame runs meanwhile.
    /// </summary>
    public class WaypointsTests
    {
        private readonly WaypointsManager m_Manager;
        private readonly Enemy m_Patrol;
        private readonly Enemy m_Other;
        private readonly PatrolWaypoint m_North;
        private readonly PatrolWaypoint m_South;

        public WaypointsTests()
        {
            var director = new GameSession().StartLevel().Director;
            m_Manager = director.WaypointsManager;
            m_Patrol = director.Enemies[0];
            m_Other = director.Enemies[1];
            m_North = EngineHost.FindActive("PatrolWaypointNorth").GetComponent<PatrolWaypoint>();
            m_South = EngineHost.FindActive("PatrolWaypointSouth").GetComponent<PatrolWaypoint>();
            Assert.True(m_North.IsLockOwner(m_Patrol));
        }

        [Fact]
        public void AnAgentGetsTheWaypointsItOwnsThatNoOtherAgentHoldsLocked()
        {
            Assert.Equal(new Waypoint[] { m_North, m_South }, Available(m_Patrol));
            Assert.Empty(Available(m_Other));

            // North stays unavailable to the other guard while the patrol guard holds it locked.
            // Registering South twice leaves a single ownership, since one unregister below
            // removes it.
            m_North.RegisterOwner(m_Other);
            m_South.RegisterOwner(m_Other);
            m_South.RegisterOwner(m_Other);
            Assert.Equal(new Waypoint[] { m_South }, Available(m_Other));

            // A lock request from a guard that does not hold the lock does not take it, and that
            // guard's release leaves the patrol guard's lock in place. Lock by the holder itself
            // also returns false.
            m_Manager.LockWaypoint(m_North, m_Other);
            m_Manager.ReleaseWaypoint(m_North, m_Other);
            Assert.True(m_North.IsLockOwner(m_Patrol));
            Assert.False(m_North.Lock(m_Patrol));

            // Once the patrol guard stops owning North, North becomes available to the other
            // guard.
            m_North.UnregisterOwner(m_Patrol);
            Assert.Equal(new Waypoint[] { m_South }, Available(m_Patrol));
            Assert.Equal(new Waypoint[] { m_North, m_South }, Available(m_Other));

            m_Manager.LockWaypoint(m_South, m_Other);
            // Unregistering the owner that holds the lock also releases the lock.
            m_South.UnregisterOwner(m_Other);
            Assert.False(m_South.IsLocked);
            Assert.Equal(new Waypoint[] { m_North }, Available(m_Other));

            m_Manager.LockWaypoint(m_South, m_Patrol);
            // Clear drops the lock and every owner, so the patrol guard is left with no waypoints.
            m_South.Clear();
            Assert.False(m_South.IsLocked);
            Assert.Empty(Available(m_Patrol));
        }

        [Fact]
        public void PlanningReleasesTheCurrentWaypointAndLocksAnotherThanTheLast()
        {
            SensorWaypoints sensor = m_Patrol.Sensors.WayPoints;

            // Starting from North, planning moves to South, records North as the last waypoint,
            // locks South and releases North.
            Assert.True(sensor.PlanNextWaypoint());
            Assert.Same(m_South, sensor.CurrentWaypoint);
            Assert.Same(m_North, sensor.LastWaypoint);
            Assert.True(m_South.IsLockOwner(m_Patrol));
            Assert.False(m_North.IsLocked);

            Assert.True(sensor.PlanNextWaypoint());
            Assert.Same(m_North, sensor.CurrentWaypoint);

            // With South held by the other guard, planning still succeeds, stays on North and
            // locks it again for the patrol guard.
            m_Manager.LockWaypoint(m_South, m_Other);
            Assert.True(sensor.PlanNextWaypoint());
            Assert.Same(m_North, sensor.CurrentWaypoint);
            Assert.True(m_North.IsLockOwner(m_Patrol));
        }

        [Fact]
        public void AnAgentWithoutWaypointsPlansNothing()
        {
            SensorWaypoints sensor = m_Other.Sensors.WayPoints;

            Assert.False(sensor.HasPatrolWaypoints());
            Assert.False(sensor.PlanNextWaypoint());
            Assert.Null(sensor.CurrentWaypoint);
        }

        private List<Waypoint> Available(Agent agent)
        {
            // A new list for each call keeps every assertion to the results of a single query.
            var result = new List<Waypoint>();
            m_Manager.GetAvailableWaypoints(agent, result);
            return result;
        }
    }
}
