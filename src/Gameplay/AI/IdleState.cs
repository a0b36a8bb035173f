using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// The default state: stands for IdleDuration, turns to look around every IdleLookAtDuration
    /// and says its idle speeches. It gives way as soon as a target, a report to inspect or an
    /// emote point comes up.
    /// </summary>
    public class IdleState : AIState
    {
        private float m_TimeLeft;
        private float m_LookAtTimer;

        public IdleState(IAIEntity entity) : base(entity) { }

        /// <summary>
        /// As the fallback it may be entered again at once; a lockout would make it leave and
        /// re-enter every frame.
        /// </summary>
        protected override float ReactivationDuration { get { return 0.0f; } }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            this.Owner.NavMeshAgent.isStopped = true;
            this.AnimController.StopMove(this.AnimParamMap);

            m_TimeLeft = this.AIConfig.IdleDuration.GetRandomValue();
            m_LookAtTimer = this.AIConfig.IdleLookAtDuration.GetRandomValue();

            this.Speeches = this.AIConfig.IdleSounds != null ? this.AIConfig.IdleSounds.Clips : null;
            Speak();
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.Owner.NavMeshAgent.isStopped = false;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            m_TimeLeft -= deltaTime;
            if (m_TimeLeft < 0.0f)
            {
                this.IsFinished = true;
                return;
            }

            m_LookAtTimer -= deltaTime;
            if (m_LookAtTimer > 0.0f)
                return;

            m_LookAtTimer = this.AIConfig.IdleLookAtDuration.GetRandomValue();
            RotateToDiraction(Random.insideUnitSphere);
            Speak();
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (SeekingState.GetIsRoutineInterrupted(this.AIEntity))
                return false;

            return this.Owner.Emotes.EmotePoint == null;
        }
    }
}
