namespace Game.Gameplay.AI
{
    /// <summary>
    /// Walks to the emote point that the EmotesManager gave the agent, faces the way the point
    /// faces and chats there (icons, neighbour group) for the emote's duration. Leaving the state
    /// gives the point back.
    /// </summary>
    public class EmoteState : AIState
    {
        private bool m_IsActive;

        public EmoteState(IAIEntity entity) : base(entity) { }

        private ComponentEmotes Emotes { get { return this.Owner.Emotes; } }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            m_IsActive = false;
            if (!GoTo(this.Emotes.EmotePoint.Position))
                this.IsFinished = true;
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.Owner.NavMeshAgent.isStopped = false;
            this.Emotes.Deactivate();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            // ComponentEmotes counts the duration down from Activate on.
            if (m_IsActive && this.Emotes.Duration <= 0.0f)
                this.IsFinished = true;
        }

        protected override void OnDestinationReached()
        {
            base.OnDestinationReached();
            this.Owner.NavMeshAgent.isStopped = true;
            this.AnimController.StopMove(this.AnimParamMap);
            RotateToDiraction(this.Emotes.EmotePoint.Forward);

            this.Emotes.Activate();
            m_IsActive = true;
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (SeekingState.GetIsRoutineInterrupted(this.AIEntity))
                return false;

            return this.Emotes.EmotePoint != null;
        }
    }
}
