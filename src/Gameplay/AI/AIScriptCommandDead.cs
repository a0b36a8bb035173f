/*
 * Script step that halts the agent's navigation on activation and keeps the base timing, so a
 * negative Duration leaves the agent stopped with the script never advancing.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandDead : AIScriptCommand
    {
        public AIScriptCommandDead() 
        {
        }

        public override ECommandType Type { get { return ECommandType.Dead; }}

        protected override void OnActivate()
        {
            base.OnActivate();
            
            Owner.NavMeshAgent.isStopped = true;
        }
        
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
        }
    }
}
