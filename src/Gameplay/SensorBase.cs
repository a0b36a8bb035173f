/*
 * Base for agent sensors: the public Initialize, Deinitialze, Update and Clean calls each forward
 * to a protected virtual hook with an empty default that subclasses override.
 */
using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    public abstract class SensorBase
    {
        public SensorBase(Agent agent)
        {
            this.Owner = agent;
        }

        /// <summary>
        /// Agent the sensor belongs to, fixed at construction.
        /// </summary>
        protected Agent Owner { get; private set; }

        protected virtual void OnInitialize() { }

        protected virtual void OnDeinitialize() { }

        protected virtual void OnClean() { }

        protected virtual void OnUpdate(float deltaTime) { }

        public void Initialize()
        {
            OnInitialize();
        }

        public void Deinitialze()
        {
            OnDeinitialize();
        }

        public void Update(float deltaTime)
        {
            OnUpdate(deltaTime);
        }

        public void Clean()
        {
            OnClean();
        }
    }
}
