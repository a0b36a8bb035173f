using UnityEngine;
using UnityEngine.AI;
using Game.Gameplay.AI;
using Game.RPG;
using Game.Settings;

namespace Game.Gameplay
{
    /// <summary>
    /// A character of the level. Its parts are found on its object when it is initialized, and it
    /// stays inactive until it is spawned. It drives its attributes and its agent components every
    /// frame.
    /// </summary>
    public abstract class Agent : BaseBehaviour
    {
        private IAgentComponent[] m_Components;

        public GameplayDirector GameplayDirector { get; private set; }
        public AgentSettings Settings { get; private set; }
        public AgentSpawnPoint SpawnPoint { get; private set; }

        public NavMeshAgent NavMeshAgent { get; private set; }
        public Animator Animator { get; private set; }
        public AnimController AnimController { get; private set; }
        public AudioSource Audio { get; private set; }
        public AudioSource AudioEmotes { get; private set; }
        public ComponentSpeaker Speaker { get; private set; }
        public ComponentEmotes Emotes { get; private set; }
        public AttributeManager Attributes { get; private set; }

        public virtual float MaxHealth { get { return 100f; }}
        public virtual bool IsHidden { get { return false; }}
        public virtual bool IsCrouching { get { return false; }}
        public virtual bool IsMoving { get { return false; }}
        public virtual bool IsAlerted { get { return false; }}

        /// <summary>
        /// Finds the parts, then runs OnInitialize before the components are initialized, so a
        /// subclass can prepare what they read. The agent is deactivated at the end.
        /// </summary>
        public void Initialize(GameplayDirector director, AgentSettings settings)
        {
            GameplayDirector = director;
            Settings = settings;

            NavMeshAgent = GetComponent<NavMeshAgent>();
            Animator = GetComponentInChildren<Animator>(true);
            AnimController = GetComponent<AnimController>();
            Audio = GetComponent<AudioSource>();
            AudioEmotes = GetComponentInChildren<AudioSource>("AudioEmotes", true);
            Speaker = GetComponent<ComponentSpeaker>();
            Emotes = GetComponent<ComponentEmotes>();
            m_Components = GetComponents<IAgentComponent>();

            Attributes = new AttributeManager();
            Attributes.Initialize();

            OnInitialize();

            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Initialize(this);
            }

            SetActive(false);
        }

        public void Spawn(AgentSpawnPoint spawnPoint)
        {
            SpawnPoint = spawnPoint;
            OnSpawn(spawnPoint);

            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Spawn(this);
            }
        }

        /// <summary>
        /// The components hear Respawn before the agent is moved and Respawned after it.
        /// </summary>
        public void Respawn(SpawnPoint spawnPoint)
        {
            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Respawn(this);
            }

            OnRespawn(spawnPoint);

            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Respawned(this);
            }
        }

        public void Despawn()
        {
            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Despawn(this);
            }

            SetActive(false);
        }

        protected void SetPositionAndRotation(Vector3 position, Vector3 forward)
        {
            transform.position = position;
            transform.forward = forward;
        }

        protected virtual void OnInitialize()
        {
        }

        protected virtual void OnSpawn(AgentSpawnPoint spawnPoint)
        {
            SetPositionAndRotation(spawnPoint.Position, spawnPoint.Forward);
            SetActive(true);
        }

        protected virtual void OnRespawn(SpawnPoint spawnPoint)
        {
            SetPositionAndRotation(spawnPoint.Position, spawnPoint.Forward);
            SetActive(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            float deltaTime = Time.deltaTime;
            Attributes.Update(deltaTime);

            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Update(deltaTime);
            }
        }

        private void OnDestroy()
        {
            // An agent that was never initialized has no components to release.
            if (m_Components == null)
            {
                return;
            }

            for (int i = 0; i < m_Components.Length; i++)
            {
                m_Components[i].Deinitialize(this);
            }
        }
    }
}
