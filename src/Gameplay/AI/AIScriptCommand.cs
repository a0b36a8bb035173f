/*
 * Base class for one step of an NPC's scripted sequence. The manager calls Initialize once, which
 * also turns on the NavMeshAgent's position and rotation updates. It then calls Activate with a
 * data entry, Update each frame while IsFinished is false, and Deactivate once it turns true.
 * Activate resets the finish flag and the countdown before the subclass hook runs, so a subclass
 * may finish itself inside OnActivate. The default update ends the step after Data.Duration
 * seconds, and a negative duration turns that timeout off.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public abstract class AIScriptCommand
    {
        public AIScriptCommandData Data { get; private set; }
        public bool IsFinished { get; protected set; }
        public abstract ECommandType Type { get; }

        protected float m_Duration;

        protected Agent Owner { get; private set; }
        
        public void Initialize(Agent agent)
        {
            Owner = agent;
            Owner.NavMeshAgent.updatePosition = true;
            Owner.NavMeshAgent.updateRotation = true;
        }

        public void Activate(AIScriptCommandData data)
        {
            Data = data;
            IsFinished = false;

            m_Duration = Data.Duration;

            OnActivate();

            // The sound plays after OnActivate, and only when the entry has a clip.
            PlaySound();
        }

        public void Deactivate()
        {
            OnDeactivate();

            IsFinished = true;
        }

        public void Update(float deltaTime)
        {
            OnUpdate(deltaTime);
        }

        protected virtual void OnActivate()
        {
        }

        protected virtual void OnDeactivate()
        {
        }

        protected virtual void OnUpdate(float deltaTime)
        {
            if (Data.Duration < 0)
            {
                return;
            }

            // Example: Duration 2 at 60 fps finishes after about 120 updates, while Duration 0
            // finishes on the first update.
            m_Duration -= Time.deltaTime;
            if (m_Duration <= 0)
            {
                IsFinished = true;
            }
        }

        private void PlaySound()
        {
            if (Data.Sound == null)
            {
                return;
            }

            Owner.Audio.PlayOneShot(Data.Sound);
        }
    }
}
