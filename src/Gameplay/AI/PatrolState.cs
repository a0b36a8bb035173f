namespace Game.Gameplay.AI
{
    /// <summary>
    /// Walks to the next of the agent's patrol waypoints, saying its patrol speeches, and finishes
    /// there. The waypoint stays locked for the agent until it is reached or the state is left.
    /// </summary>
    public class PatrolState : AIState
    {
        public PatrolState(IAIEntity entity) : base(entity) { }

        private SensorWaypoints WayPoints { get { return this.AIEntity.Sensors.WayPoints; } }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            if (!this.WayPoints.PlanNextWaypoint() || !GoTo(this.WayPoints.CurrentWaypoint.Position))
            {
                this.IsFinished = true;
                return;
            }

            this.Speeches = this.AIConfig.PatrolSounds != null ? this.AIConfig.PatrolSounds.Clips : null;
            Speak();
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.WayPoints.FinishCurrentWaypoint();
        }

        protected override void OnDestinationReached()
        {
            base.OnDestinationReached();
            this.WayPoints.FinishCurrentWaypoint();
            this.IsFinished = true;
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (SeekingState.GetIsRoutineInterrupted(this.AIEntity))
                return false;

            return this.WayPoints.HasPatrolWaypoints();
        }
    }
}
