/*
 * Script step that switches Data.GameObject on when it starts. With no object set it does nothing,
 * and the step ends through the base Duration countdown.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandActivateObject : AIScriptCommand
    {
        public AIScriptCommandActivateObject() 
        {
        }

        public override ECommandType Type { get { return ECommandType.ActivateObject; }}

        protected override void OnActivate()
        {
            base.OnActivate();
            
            GameObject gameObject = Data.GameObject;
            if(gameObject == null)
            {
                return;
            }
            
            gameObject.SetActive(true);
        }
    }
}
