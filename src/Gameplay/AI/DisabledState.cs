namespace Game.Gameplay.AI
{
    /// <summary>
    /// Valid while the enemy is disabled, that is while its NavMeshAgent is switched off: it stands
    /// and does nothing, and every other state yields to it.
    /// </summary>
    public class DisabledState : AIState
    {
        public DisabledState(IAIEntity entity) : base(entity) { }

        public static bool GetIsDisabled(Agent owner)
        {
            return !owner.NavMeshAgent.enabled;
        }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            this.AnimController.StopMove(this.AnimParamMap);
            this.Owner.Emotes.HideEmote();
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            return GetIsDisabled(this.Owner);
        }
    }
}
