using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandWait : AIScriptCommand
    {
        private Player m_Player;
        
        public AIScriptCommandWait() 
        {
        }

        public override ECommandType Type { get { return ECommandType.Wait; }}

        protected override void OnActivate()
        {
            base.OnActivate();
            
            m_Player = Owner.GameplayDirector.Player;
        }

        /// <summary>
        /// Only a negative duration finishes this step. The base countdown is not called.
        /// </summary>
        protected override void OnUpdate(float deltaTime)
        {
            if (Data.Duration < 0)
            {
                IsFinished = true;
                return;
            }
        }
    }
}
