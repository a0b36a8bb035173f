/*
 * Listens for noise messages and turns each noise within hearing range into a TargetObject fact
 * for its own agent. The owner must be an IAIEntity, and Initialize must run before it subscribes
 * and reads the range.
 */
using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    public class SensorEars : SensorBase
    {
        private float m_Range;

        public SensorEars(Agent owner) : base(owner) { }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Range is read once at initialization, so later config changes are not picked up.
            m_Range = (this.Owner as IAIEntity).AIConfig.HearingRange;
            Messages.Subscribe(MessageID.Noise.Appeared, this, OnNoiseAppeared);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            Messages.Unsubscribe(MessageID.Noise.Appeared, this, OnNoiseAppeared);
        }

        private void OnNoiseAppeared(object sender, object data)
        {
            IAttractiveObject attractor = sender as IAttractiveObject;
            float distance = Vector3.Distance(attractor.Position, this.Owner.Position);
            if (distance > m_Range)
                return;

            IAIEntity aiOwner = this.Owner as IAIEntity;
            FactsManager factsManager = aiOwner.Facts;
            Fact fact = factsManager.GetEmptyFact();
            fact.Type = EFactType.TargetObject;
            fact.Sender = aiOwner;
            fact.MaxDistance = m_Range;
            fact.TargetObject = attractor;
            fact.Lifetime = aiOwner.AIConfig.NoiseTargetLifetime;
            // Passing false keeps a heard noise private, so the fact is not sent to other enemies.
            factsManager.AddFact(fact, false);
        }
    }
}
