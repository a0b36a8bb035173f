/*
 * A pooled visual effect with a lifetime. Activate moves it, turns it and its child particle
 * systems on, and starts the countdown. OnUpdate counts down from m_Lifetime and calls Deactivate,
 * which stops the particles, hides the object and sets IsFinished so the pool can take it back. A
 * non-positive m_Lifetime means it runs until deactivated.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    ///  Gameplay effect :)
    /// </summary>
    public class GameplayEffect : BaseBehaviour
    {
        [SerializeField] private float m_Lifetime = 1f;
        [SerializeField] private int m_PreCacheAmount = 10;

        private float m_Duration;

        private ParticleSystem[] m_Particles;

        public bool IsFinished
        {
            get;
            private set;
        }

        public int PreCacheAmount
        {
            get { return m_PreCacheAmount; }
        }

        protected override void OnStart()
        {
            base.OnStart();

            m_Particles = GetComponentsInChildren<ParticleSystem>();
        }

        public void Activate(Vector3 position)
        {
            transform.position = position;

            SetActive(true);
            ActivateParticles(true);

            m_Duration = m_Lifetime;
            IsFinished = false;
        }

        public void Activate() { Activate(transform.position); }

        public void Deactivate()
        {
            ActivateParticles(false);
            SetActive(false);

            IsFinished = true;
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_Lifetime <= 0f) return;

            m_Duration -= Time.deltaTime;
            // Deactivation happens only once the timer drops below zero. With m_Lifetime 1 and
            // frames of 0.25 s, it reads 0.75, 0.5, 0.25, 0, then -0.25, so the effect ends on the
            // fifth frame.
            if (m_Duration > 0f || m_Duration == 0) return;

            Deactivate();
        }

        private void ActivateParticles(bool activate)
        {
            for(int i = 0; i < m_Particles.SafeLength(); i++)
            {
                var particles = m_Particles[i];
                if (particles == null) continue;

                if (activate) particles.Play();
                else particles.Stop();
            }
        }
    }
}
