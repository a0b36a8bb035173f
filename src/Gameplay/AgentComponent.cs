using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// A part of an agent, driven by the agent through IAgentComponent. Subclasses override the
    /// protected hooks; Owner is set from initialization on.
    /// </summary>
    public abstract class AgentComponent : MonoBehaviour, IAgentComponent
    {
        protected Agent Owner { get; private set; }

        protected virtual void OnInitialize(Agent agent)
        {
        }

        protected virtual void OnDeinitialize(Agent agent)
        {
        }

        protected virtual void OnSpawn(Agent agent)
        {
        }

        protected virtual void OnRespawn(Agent agent)
        {
        }

        protected virtual void OnRespawned(Agent agent)
        {
        }

        protected virtual void OnUpdate(float deltaTime)
        {
        }

        #region IAgentComponent

        // Implemented explicitly, so Unity never takes Update(float) for its Update message.
        void IAgentComponent.Initialize(Agent agent)
        {
            Owner = agent;
            OnInitialize(agent);
        }

        void IAgentComponent.Deinitialize(Agent agent)
        {
            OnDeinitialize(agent);
            Owner = null;
        }

        void IAgentComponent.Spawn(Agent agent)
        {
            OnSpawn(agent);
        }

        void IAgentComponent.Despawn(Agent agent)
        {
        }

        void IAgentComponent.Respawn(Agent agent)
        {
            OnRespawn(agent);
        }

        void IAgentComponent.Respawned(Agent agent)
        {
            OnRespawned(agent);
        }

        void IAgentComponent.Update(float deltaTime)
        {
            OnUpdate(deltaTime);
        }

        #endregion
    }
}
