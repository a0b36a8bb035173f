/*
 * Vision sensor that checks each update whether the player is visible and reports changes to the
 * agent's FactsManager. A first sighting sets Target and shares a TargetVisual fact with nearby
 * enemies. Losing sight of a visible target shares a TargetLost fact with its last position, while
 * losing a hidden target just forgets it. Visibility goes through range, facing, view angle and a
 * raycast, in that order, and Clean clears the target.
 */
using UnityEngine;
using Game.Gameplay.AI;

namespace Game.Gameplay
{
    public class SensorEyes : SensorBase
    {
        private readonly int m_LayerMask;
        private float m_MaxRange;
        private float m_MaxAngle;
        private Player m_TargetStatic;
        private Transform m_SensorPosition;
        private IAIEntity m_AIEntity;

        public SensorEyes(Agent agent, Transform sensorPosition) : base(agent)
        {
            m_SensorPosition = sensorPosition;
            // Rays only hit these three layers, so colliders on other layers never block sight.
            m_LayerMask = LayerMask.GetMask(new string[] { "Default", "Player", "Interaction" });
            m_AIEntity = agent as IAIEntity;

            // Sight range and angle are read once at construction from the owner's AIConfig.
            AIConfig config = m_AIEntity.AIConfig;
            m_MaxRange = config.SightRange;
            m_MaxAngle = config.SightAngle;
        }

        /// Propriedades
        //----------------------------------------------------------------------------

        public Agent Target { get; private set; }

        //----------------------------------------------------------------------------
        /// Métodos
        //----------------------------------------------------------------------------

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            if (!CanSeeValidTarget())
            {
                // When sight fails, a previously seen target is reported as lost; with no target
                // nothing happens.
                TryReportTargetLost();
                return;
            }

            // Only the first frame of sight reports, because later frames return early once Target
            // is set.
            UpdateTarget();
        }

        protected override void OnClean()
        {
            base.OnClean();
            this.Target = null;
        }

        private bool CanSeeValidTarget()
        {
            Player target = GetPlayerTarget();
            if (target == null)
                return false;

            if (target.IsGhostMode)
                return false;

            // NOTE: Esse caso significa que o jogador está escondido, parado,
            // dentro de um determinado esconderijo
            if (target.IsHidden && !target.IsMoving)
                return false;

            // Measured from the sensor transform, not from the agent's position.
            Vector3 dirToTarget = target.Position - m_SensorPosition.position;
            if (!IsTargetInRange(dirToTarget))
                return false;

            // A dot product below zero means the target is more than 90 degrees off the sensor's
            // forward.
            if (IsTargetBehind(dirToTarget))
                return false;

            if (!IsTargetInVisibleAngle(dirToTarget))
                return false;

            if (!IsInLineOfSight(dirToTarget))
                return false;

            return true;
        }

        private bool IsTargetInRange(Vector3 dirToTarget)
        {
            return dirToTarget.magnitude < m_MaxRange;
        }

        private bool IsTargetBehind(Vector3 dirToTarget)
        {
            float dot = Vector3.Dot(m_SensorPosition.forward.normalized, dirToTarget.normalized);
            return dot < 0.0f;
        }

        private bool IsTargetInVisibleAngle(Vector3 dirToTarget)
        {
            float angle = Vector3.Angle(m_SensorPosition.forward.normalized.To2D(), dirToTarget.normalized.To2D());
            // SightAngle is the full cone width: with 90, targets within 45 degrees on either side
            // pass.
            return Mathf.Abs(angle) < (m_MaxAngle * 0.5f);
        }

        private bool IsInLineOfSight(Vector3 dirTotarget)
        {
            RaycastHit hitInfo;
            // Ray length equals the distance to the player and triggers are ignored, so the first
            // solid hit must be the player itself.
            if (!Physics.Raycast(m_SensorPosition.position, dirTotarget, out hitInfo, dirTotarget.magnitude, m_LayerMask, QueryTriggerInteraction.Ignore))
                return false;

            if (hitInfo.collider.IsPlayer())
                return true;

            return false;
        }

        private void UpdateTarget()
        {
            if (this.Target != null)
                return;

            this.Target = GetPlayerTarget();

            FactsManager factsManager = m_AIEntity.Facts;
            Fact fact = factsManager.GetEmptyFact();
            fact.Type = EFactType.TargetVisual;
            fact.Sender = m_AIEntity;
            fact.TargetVisual = this.Target;
            fact.MaxDistance = m_AIEntity.AIConfig.ReportTargetDistance;
            fact.Lifetime = m_AIEntity.AIConfig.VisualTargetLifetime;
            // The default sendToOthers shares the sighting with every enemy within
            // ReportTargetDistance.
            m_AIEntity.Facts.AddFact(fact);

            // SetAlert is called only when the player is not hidden.
            if (!this.Target.IsHidden)
                m_AIEntity.SetAlert(20.0f);
        }

        private void TryReportTargetLost()
        {
            if (this.Target == null)
                return;

            // é comum que os NPCs percam o target quando esse se esconde
            // mas isso não significa que ele está muito longe
            // esse caso não está mapeado pelo director, mas foi identificado
            // como uma situação a ser tratada quando o targetLost ocorre 
            // desta forma
            if (this.Target.IsHidden)
            {
                this.Target = null;
                return;
            }

            // fato não foi mais identificado
            FactsManager factsManager = m_AIEntity.Facts;
            Fact fact = factsManager.GetEmptyFact();
            fact.Type = EFactType.TargetLost;
            fact.Sender = m_AIEntity;
            fact.MaxDistance = m_AIEntity.AIConfig.ReportTargetDistance;
            fact.Lifetime = m_AIEntity.AIConfig.VisualTargetLifetime;
            // The fact carries the player's position at the moment of loss; as a TargetLost fact
            // it also invalidates the agent's other facts in ReceiveFact.
            fact.Position = this.Target.Position;
            fact.TargetVisual = this.Target;
            m_AIEntity.Facts.AddFact(fact);
            // Clearing Target makes the next sighting report as a new one.
            this.Target = null;
        }

        private Player GetPlayerTarget()
        {
            if (m_TargetStatic == null)
            {
                // The player reference is cached once found; while the director has none, it is
                // asked again on each call.
                m_TargetStatic = this.Owner.GameplayDirector.Player != null
                    ? this.Owner.GameplayDirector.Player : null;
            }
            return m_TargetStatic;
        }
    }
}
