/*
 * Script step that triggers Data.Interaction when it starts. Openable objects are forced into the
 * state given by Data.IsOpen; for example, a closed door with IsOpen true gets ForceOpen. Any
 * other object gets a remote interaction by the owner. The step then ends through the base
 * countdown.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandInteract : AIScriptCommand
    {
        public AIScriptCommandInteract() 
        {
        }

        public override ECommandType Type { get { return ECommandType.Interact; }}

        protected override void OnActivate()
        {
            base.OnActivate();

            if (TryOpenableInteraction())
            {
                return;
            }

            Data.Interaction.RemoteInteraction(Owner);
        }

        private bool TryOpenableInteraction()
        {
            var interaction = Data.Interaction as OpenableInteractiveObject;
            if (interaction == null)
            {
                return false;
            }

            if (interaction.IsOpen == Data.IsOpen)
            {
                // Kapisi acilmasi gereken seye gittik zaten, ekstra bir sey yapmaya gerek yok.
                return true;
            }

            if (Data.IsOpen)
            {
                interaction.ForceOpen();
                return true;
            }

            interaction.ForceClose();
            return true;
        }
    }
}
