using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// Follows up the newest report to inspect: a lost target's last position or an alarm's object.
    /// The agent first turns to it with the alert emote for SuspicionChargeTime, then walks there,
    /// waits SuspicionDischargeTime and marks the report inspected, which hands over to AlertState.
    /// </summary>
    public class SeekingState : AIState
    {
        private Fact m_Fact;
        private Vector3 m_Position;
        private float m_ChargeTimer;
        private float m_DischargeTimer;
        private bool m_IsGoing;
        private bool m_IsAtPosition;

        public SeekingState(IAIEntity entity) : base(entity) { }

        /// <summary>
        /// True while a state above the routine ones is wanted (disabled, a valid target, a fact
        /// to inspect): idle, patrol and emote give way to it.
        /// </summary>
        public static bool GetIsRoutineInterrupted(IAIEntity entity)
        {
            return DisabledState.GetIsDisabled(entity.Owner) || entity.Targets.HasValidTarget || GetFactToInspect(entity) != null;
        }

        /// <summary>
        /// The newest valid report not yet inspected, if it is a lost target or an attractive
        /// object; visual facts are for the pursuit.
        /// </summary>
        public static Fact GetFactToInspect(IAIEntity entity)
        {
            Fact fact = entity.Facts.GetLastFactToInspect();
            if (fact == null)
                return null;

            if (fact.Type != EFactType.TargetLost && fact.Type != EFactType.TargetObject)
                return null;

            return fact;
        }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            Seek(GetFactToInspect(this.AIEntity));
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.Owner.NavMeshAgent.isStopped = false;
            this.Owner.Emotes.HideEmote();
            m_Fact = null;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // A newer report takes over from the one being followed.
            Fact fact = GetFactToInspect(this.AIEntity);
            if (fact != m_Fact)
            {
                Seek(fact);
                return;
            }

            if (!m_IsGoing)
            {
                m_ChargeTimer -= deltaTime;
                if (m_ChargeTimer <= 0.0f)
                    Go();
                return;
            }

            if (!m_IsAtPosition)
                return;

            m_DischargeTimer -= deltaTime;
            if (m_DischargeTimer <= 0.0f)
                Inspect();
        }

        protected override void OnDestinationReached()
        {
            base.OnDestinationReached();
            Stand();
            m_IsAtPosition = true;
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (DisabledState.GetIsDisabled(this.Owner))
                return false;

            if (this.AIEntity.Targets.HasValidTarget)
                return false;

            return GetFactToInspect(this.AIEntity) != null;
        }

        private void Seek(Fact fact)
        {
            m_Fact = fact;
            m_Position = fact.TargetObject != null ? fact.TargetObject.Position : fact.Position;
            m_ChargeTimer = this.AIConfig.SuspicionChargeTime;
            m_DischargeTimer = this.AIConfig.SuspicionDischargeTime;
            m_IsGoing = false;
            m_IsAtPosition = false;

            Stand();
            RotateToDiraction(m_Position - this.Owner.Position);
            this.Owner.Emotes.ShowEmote(this.AIConfig.AlertEmoteID);
        }

        private void Go()
        {
            m_IsGoing = true;
            this.Owner.Emotes.HideEmote();
            this.Owner.NavMeshAgent.isStopped = false;

            // A spot off the navmesh is inspected from where the agent stands.
            if (!GoTo(m_Position))
                m_IsAtPosition = true;
        }

        private void Inspect()
        {
            m_Fact.IsInspected = true;
            if (m_Fact.TargetObject != null)
                m_Fact.TargetObject.Inspect(this.Owner);

            this.IsFinished = true;
        }

        private void Stand()
        {
            this.Owner.NavMeshAgent.isStopped = true;
            this.AnimController.StopMove(this.AnimParamMap);
        }
    }
}
