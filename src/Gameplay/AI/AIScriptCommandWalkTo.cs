/*
 * Script step that walks the agent by NavMesh to Data.Destination with the walk animation on. It
 * re-issues the destination every frame, so a moving target is followed. It ends on arriving
 * within 0.5 units, or when the base Duration countdown runs out.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandWalkTo : AIScriptCommand
    {
        public AIScriptCommandWalkTo() 
        {
        }

        public override ECommandType Type { get { return ECommandType.GoTo; }}

        private readonly int AnimParam = Animator.StringToHash("Walk");

        protected override void OnActivate()
        {
            base.OnActivate();

            // Speed 0 in the data means the default speed of 1.5.
            Owner.NavMeshAgent.speed = Data.Speed == 0 ? 1.5f : Data.Speed;
            Owner.NavMeshAgent.isStopped = false;
            Owner.NavMeshAgent.SetDestination(Data.Destination.position);
        }

        /// <summary>
        /// Stops the agent and its walk animation so the next step starts from a standstill.
        /// </summary>
        protected override void OnDeactivate()
        {
            Owner.NavMeshAgent.isStopped = true;
            SetAnimation(false);

            base.OnDeactivate();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // Distance is measured before the destination is refreshed. For example, at 0.4 units
            // from the target the step finishes this frame.
            float distance = Vector3.Distance(Data.Destination.position, Owner.Position);

            Owner.NavMeshAgent.SetDestination(Data.Destination.position);

            SetAnimation(true);

            if (distance > 0.5f)
            {
                return;
            }

            IsFinished = true;
        }

        private void SetAnimation(bool value)
        {
            Owner.Animator.SetBool(AnimParam, value);
        }
    }
}
