/*
 * Plays voice clips on a child AudioSource and limits how often they play with a countdown that
 * OnUpdate decrements.
 */
namespace Game.Gameplay
{
    using UnityEngine;

    public class ComponentSpeaker : AgentComponent
    {
        [SerializeField]
        private FloatRange m_SpeakInterval = new FloatRange(3, 10);
        private float      m_SpeakCooldown;

        public AudioSource Audio { get; set; } = null;

        /// <summary>
        /// Returns false for a null clip, or while the cooldown runs unless force is set; a forced
        /// call first stops whatever the source is playing. The next cooldown is a random value
        /// from m_SpeakInterval but never shorter than the clip: a 12 s clip with a 5 s roll blocks
        /// for 12 s.
        /// </summary>
        public bool Speak(AudioClip clip, bool force = false)
        {
            if (clip == null)
                return false;

            if (GetCanSpeak() == false && force == false)
                return false;

            if (force == true)
            {
                Audio.Stop();
            }

            Audio.PlayOneShot(clip);
            float speakInterval = m_SpeakInterval.GetRandomValue();

            if (clip.length > speakInterval)
                speakInterval = clip.length;

            // A countdown, decremented in OnUpdate.
            m_SpeakCooldown = speakInterval;

            return true;
        }

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            Audio = this.GetComponentInChildren<AudioSource>("AudioSpeaker", true);
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            // A freshly spawned agent cannot speak until this random wait has counted down.
            m_SpeakCooldown = m_SpeakInterval.GetRandomValue();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (m_SpeakCooldown > 0f)
            {
                m_SpeakCooldown -= deltaTime;
            }
        }

        private bool GetCanSpeak()
        {
            return m_SpeakCooldown <= 0f;
        }
    }
}
