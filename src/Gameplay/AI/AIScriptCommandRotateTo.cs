/*
 * Script step that stops navigation and turns the agent each frame toward Data.Destination on the
 * horizontal plane. It ends once the agent faces within 10 degrees of it.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandRotateTo : AIScriptCommand
    {
        public AIScriptCommandRotateTo() 
        {
        }

        public override ECommandType Type { get { return ECommandType.RotateTo; }}

        protected override void OnActivate()
        {
            base.OnActivate();

            Owner.NavMeshAgent.isStopped = true;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            float angle = RotateTowards(Data.Destination);

            // This assignment replaces any finish set by the base countdown, so only the angle
            // ends this step.
            IsFinished = angle < 10f;
        }

        private float RotateTowards(Transform target)
        {
            Vector3 direction = (target.position - Owner.Position).normalized;
            Quaternion targetRotation = Quaternion.LookRotation(new Vector3(direction.x, 0f, direction.z));
            // The Slerp factor is deltaTime times Speed. For example, Speed 6 at 60 fps covers a
            // tenth of the remaining angle per frame, while Speed 0 never turns.
            Owner.transform.rotation = Quaternion.Slerp(Owner.transform.rotation, targetRotation, Time.deltaTime * Data.Speed);

            return Quaternion.Angle(targetRotation, Owner.transform.rotation);
        }
    }
}
