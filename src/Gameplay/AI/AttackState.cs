using UnityEngine;

namespace Game.Gameplay.AI
{
    /// <summary>
    /// The target is within CatchRange: the agent stops, turns to it, plays the attack animation
    /// with the attack emote and catches the player. It holds there while the target stays in
    /// range.
    /// </summary>
    public class AttackState : AIState
    {
        public AttackState(IAIEntity entity) : base(entity) { }

        public static bool GetIsInCatchRange(IAIEntity entity)
        {
            Agent target = entity.Targets.Target;
            if (target == null)
                return false;

            float distance = Vector3.Distance(entity.Owner.Position, target.Position);
            return distance <= entity.AIConfig.CatchRange;
        }

        protected override void OnEnterState()
        {
            base.OnEnterState();
            this.Owner.NavMeshAgent.isStopped = true;
            this.AnimController.StopMove(this.AnimParamMap);

            Agent target = this.AIEntity.Targets.Target;
            RotateToDiraction(target.Position - this.Owner.Position);
            SetAttackAnim();
            this.Owner.Emotes.ShowEmote(this.AIConfig.AttackEmoteID);

            // A paralyzed player is already caught, by this agent or another one.
            Player player = target as Player;
            if (player != null && !player.IsParalyzed)
                player.Catch(this.Owner);
        }

        protected override void OnExitState()
        {
            base.OnExitState();
            this.Owner.NavMeshAgent.isStopped = false;
            this.AnimController.Lower(this.AnimParamMap.Attack);
            this.Owner.Emotes.HideEmote();
        }

        protected override bool GetIsValid()
        {
            if (!base.GetIsValid())
                return false;

            if (DisabledState.GetIsDisabled(this.Owner))
                return false;

            return GetIsInCatchRange(this.AIEntity);
        }
    }
}
