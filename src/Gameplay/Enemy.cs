using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    /// <summary>
    /// A guard: an agent run by its AIStateMachine from what its sensors report to its facts.
    /// </summary>
    public class Enemy : Agent, IAIEntity
    {
        private AIStateMachine m_StateMachine;
        private float m_AlertTime;

        public override float MaxHealth { get { return AIConfig.MaxHealth; }}
        public override bool IsAlerted { get { return m_AlertTime > 0.0f; }}

        public bool IsPursuit { get { return m_StateMachine.IsPursuitState; }}

        public AIConfig AIConfig { get; private set; }
        public ComponentSensors Sensors { get; private set; }
        public FactsManager Facts { get; private set; }
        public TargetsManager Targets { get; private set; }

        Agent IAIEntity.Owner { get { return this; }}

        /// <summary>
        /// The agent stays alerted for the given seconds from now.
        /// </summary>
        public void SetAlert(float duration)
        {
            m_AlertTime = duration;
        }

        /// <summary>
        /// Runs before the components are initialized: the sensors read AIConfig and Facts.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            AIConfig = GetComponent<AIConfig>();
            Sensors = GetComponent<ComponentSensors>();
            m_StateMachine = GetComponent<AIStateMachine>();

            Facts = new FactsManager(this);
            Targets = new TargetsManager(this);
        }

        /// <summary>
        /// The state machine is cleaned first, so a state leaving on the way reports nothing that
        /// survives the cleaning of the facts.
        /// </summary>
        protected override void OnRespawn(SpawnPoint spawnPoint)
        {
            m_StateMachine.Clean();
            Facts.Clean();
            Sensors.Clean();
            m_AlertTime = 0.0f;

            base.OnRespawn(spawnPoint);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            float deltaTime = Time.deltaTime;
            Facts.Update(deltaTime);

            if (m_AlertTime > 0.0f)
            {
                m_AlertTime -= deltaTime;
            }
        }
    }
}
