using Game.Gameplay;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The level on Normal: the patrolling guard owns both patrol waypoints and walks to the
    /// northern one, which it holds locked; the other guard owns none. No frame runs meanwhile.
    /// </summary>
    public class SensorWaypointsTests
    {
        private readonly WaypointsManager m_Manager;
        private readonly Enemy m_Patrol;
        private readonly Enemy m_Other;
        private readonly PatrolWaypoint m_North;
        private readonly PatrolWaypoint m_South;

        public SensorWaypointsTests()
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
        public void PlanningReleasesTheCurrentWaypointAndLocksAnotherThanTheLast()
        {
            SensorWaypoints sensor = m_Patrol.Sensors.WayPoints;

            Assert.True(sensor.PlanNextWaypoint());
            Assert.Same(m_South, sensor.CurrentWaypoint);
            Assert.Same(m_North, sensor.LastWaypoint);
            Assert.True(m_South.IsLockOwner(m_Patrol));
            Assert.False(m_North.IsLocked);

            Assert.True(sensor.PlanNextWaypoint());
            Assert.Same(m_North, sensor.CurrentWaypoint);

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
    }
}
