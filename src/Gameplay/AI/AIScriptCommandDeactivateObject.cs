/*
 * Script step that switches Data.GameObject off when it starts and skips a missing object. The
 * base Duration countdown decides when the step ends.
 */
namespace Game.Gameplay.AI
{
    public class AIScriptCommandDeactivateObject : AIScriptCommand
    {
        public AIScriptCommandDeactivateObject() 
        {
        }

        public override ECommandType Type { get { return ECommandType.DeactivateObject; }}

        protected override void OnActivate()
        {
            base.OnActivate();

            if (Data.GameObject == null)
            {
                return;
            }
            
            Data.GameObject.SetActive(false);
        }
    }
}
