/*
 * Alert behaviour driven by a TargetLost or TargetObject fact. The agent wanders to random points
 * near where the state was entered and looks around. It keeps this up until a random duration runs
 * out or the fact expires or becomes invalid. Movement and turning go through the base GoTo and
 * RotateToDiraction, each on its own random timer. Leaving the state marks the fact invalid, so
 * GetFact no longer returns it and the same fact cannot start the state again.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AlertState : AIState
    {
        /// <summary>
        /// Seconds until the alert ends, drawn from AlertDuration on entry.
        /// </summary>
        private float m_TimeLeft;
        private Fact m_Fact;
        private float m_LookAtTimer;
        private float m_GoToTimer;
        private Vector3 m_LookAtPosition;
        private Vector3 m_GoToPosition;
        /// <summary>
        /// Centre of the wandering; random destinations are drawn around it.
        /// </summary>
        private Vector3 m_AlertPosition;

        public AlertState(IAIEntity entity) : base(entity) { }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            // With no fact that qualifies, the state marks itself finished at once.
            m_Fact = GetFactToInspect();
            if (m_Fact == null)
            {
                this.IsFinished = true;
                return;
            }

            m_AlertPosition = this.Owner.Position;
            m_TimeLeft = this.AIConfig.AlertDuration.GetRandomValue();
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            // An invalid fact is skipped by GetFact, so this alert is not entered again for the
            // same fact.
            if (m_Fact != null)
                m_Fact.IsValid = false;

            m_TimeLeft = 0.0f;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            m_TimeLeft -= deltaTime;
            if (ShouldExit())
            {
                this.IsFinished = true;
                return;
            }

            UpdateGoToTimer(deltaTime);
            UpdateLookAtTimer(deltaTime);
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            // A valid target takes priority, and the alert is not valid while one exists.
            if (this.AIEntity.Targets.HasValidTarget)
                return false;

            return GetFactToInspect() != null;
        }

        protected override void OnDestinationReached()
        {
            base.OnDestinationReached();
            m_GoToPosition = Vector3.zero;

            SetLookRotation();
        }

        private Fact GetFactToInspect()
        {
            // TargetLost is preferred over TargetObject, and only a fact already marked inspected
            // is returned.
            Fact fact = this.AIEntity.Facts.GetFact(EFactType.TargetLost);
            if (fact == null)
                fact = this.AIEntity.Facts.GetFact(EFactType.TargetObject);

            if (fact == null)
                return null;

            if (!fact.IsInspected)
                return null;

            return fact;
        }

        private void UpdateLookAtTimer(float deltaTime)
        {
            m_LookAtTimer -= deltaTime;
            if (m_LookAtTimer > 0.0f)
                return;

            SetLookRotation();
        }

        private void UpdateGoToTimer(float deltaTime)
        {
            m_GoToTimer -= deltaTime;
            if (m_GoToTimer > 0.0f)
                return;

            m_GoToTimer = this.AIConfig.AlertGoToDuration.GetRandomValue();

            // insideUnitSphere * 5 gives a point up to 5 units away in any direction, height
            // included, and GoTo snaps it onto the NavMesh.
            Vector3 position = m_AlertPosition + Random.insideUnitSphere * 5.0f;
            if (!GoTo(position))
            {
                // For an unreachable point, try again after one second instead of a full interval.
                m_GoToTimer = 1.0f;
                return;
            }

            m_GoToPosition = position;
            m_GoToTimer = this.AIConfig.AlertGoToDuration.GetRandomValue();
        }

        private void SetLookRotation()
        {
            m_LookAtTimer = this.AIConfig.IdleLookAtDuration.GetRandomValue();
            // Picks a random point within 5 units of the owner and turns toward it; the look timer
            // is rearmed from IdleLookAtDuration.
            m_LookAtPosition = this.Owner.Position + Random.insideUnitSphere * 5.0f;
            Vector3 direction = m_LookAtPosition - this.Owner.Position;
            this.RotateToDiraction(direction);
        }

        private bool ShouldExit()
        {
            // The state ends on timeout, on an expired fact lifetime, or on a fact invalidated
            // elsewhere, for example by a newer TargetLost.
            if (m_TimeLeft < 0.0f)
                return true;

            if (m_Fact.Lifetime < 0.0f)
                return true;

            if (!m_Fact.IsValid)
                return true;

            return false;
        }
    }
}
