/*
 * Script step that simply waits and ends through the base Duration countdown. Unlike the base
 * rule, a negative Duration ends it on its first update instead of never. Activation also caches
 * the gameplay director's player.
 */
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
        /// A negative duration finishes this step at once; otherwise the base countdown does.
        /// </summary>
        protected override void OnUpdate(float deltaTime)
        {
            if (Data.Duration < 0)
            {
                IsFinished = true;
                return;
            }

            base.OnUpdate(deltaTime);
        }
    }
}
