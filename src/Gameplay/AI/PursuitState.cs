using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// Runs after the valid target at RunSpeed with the alert emote shown, until the target is in
    /// catch range (AttackState) or lost. A target that hides is reported lost at its last position
    /// to the allies within ReportTargetLostDistance, so they seek it there.
    /// </summary>
    public class PursuitState : AIState
    {
        private Agent m_Target;
        private Vector3 m_LastPosition;

        public PursuitState(IAIEntity entity) : base(entity) { }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            this.Owner.NavMeshAgent.speed = this.Owner.Settings.RunSpeed;
            this.Owner.Emotes.ShowEmote(this.AIConfig.AlertEmoteID);
            Follow(this.AIEntity.Targets.Target);
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.Owner.NavMeshAgent.speed = this.Owner.Settings.Speed;
            this.Owner.Emotes.HideEmote();

            if (m_Target != null && m_Target.IsHidden)
                ReportTargetLost();

            m_Target = null;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            Follow(this.AIEntity.Targets.Target);
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (DisabledState.GetIsDisabled(this.Owner))
                return false;

            if (!this.AIEntity.Targets.HasValidTarget)
                return false;

            return !AttackState.GetIsInCatchRange(this.AIEntity);
        }

        private void Follow(Agent target)
        {
            m_Target = target;
            m_LastPosition = target.Position;
            GoTo(m_LastPosition);
        }

        private void ReportTargetLost()
        {
            FactsManager facts = this.AIEntity.Facts;
            Fact fact = facts.GetEmptyFact();
            fact.Type = EFactType.TargetLost;
            fact.Sender = this.AIEntity;
            fact.MaxDistance = this.AIConfig.ReportTargetLostDistance;
            fact.Lifetime = this.AIConfig.VisualTargetLifetime;
            fact.Position = m_LastPosition;
            fact.TargetVisual = m_Target;
            facts.AddFact(fact);
        }
    }
}
