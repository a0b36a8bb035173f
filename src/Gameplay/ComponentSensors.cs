/*
 * Owns an agent's eyes, waypoints and ears sensors, creating and initializing them in OnInitialize
 * and ticking them each update in a fixed order. Only the eyes receive the serialized eyes
 * transform. Clean forwards to all three and needs OnInitialize to have run first, because the
 * properties start as null.
 */
namespace Game.Gameplay
{
    using UnityEngine;

    public class ComponentSensors : AgentComponent
    {
        [SerializeField]
        private Transform EyesPosition;

        public SensorEyes      Eyes      { get; private set; } = null;
        public SensorWaypoints WayPoints { get; private set; } = null;
        public SensorEars      Ears      { get; private set; } = null;

        public void Clean()
        {
            Eyes     .Clean();
            WayPoints.Clean();
            Ears     .Clean();
        }

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            Eyes      = new SensorEyes     (agent, EyesPosition);
            WayPoints = new SensorWaypoints(agent);
            Ears      = new SensorEars     (agent);

            Eyes     .Initialize();
            WayPoints.Initialize();
            Ears     .Initialize();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            Eyes     .Update(deltaTime);
            WayPoints.Update(deltaTime);
            Ears     .Update(deltaTime);
        }
    }
}
