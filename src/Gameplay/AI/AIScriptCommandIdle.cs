/*
 * Script step that keeps the Animator's Idle flag on from activation to deactivation. The base
 * Duration countdown decides when it ends.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandIdle : AIScriptCommand
    {
        public AIScriptCommandIdle() 
        {
        }

        public override ECommandType Type { get { return ECommandType.Idle; }}

        protected override void OnActivate()
        {
            base.OnActivate();

            Owner.Animator.SetBool("Idle", true);
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();

            Owner.Animator.SetBool("Idle", false);
        }
    }
}
