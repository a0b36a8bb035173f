/*
 * Script step that marks itself finished as soon as it starts. On the manager's next update it is
 * deactivated, and that deactivation despawns the owning NPC through the spawn manager.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandDespawn : AIScriptCommand
    {
        public AIScriptCommandDespawn() 
        {
        }

        public override ECommandType Type { get { return ECommandType.Despawn; }}

        protected override void OnActivate()
        {
            base.OnActivate();

            IsFinished = true;
        }

        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            
            Owner.GameplayDirector.SpawnManager.DespawnNPC(Owner as NPC);
        }
    }
}
