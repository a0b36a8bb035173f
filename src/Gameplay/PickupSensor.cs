/*
 * Tracks which pickup the player's camera is aimed at and sends Pickup Enter and Leave messages
 * when that changes. It scans on a countdown, searching the director's pickups when none is active
 * and otherwise checking only the active one again. Distance is measured from the camera, a thin
 * sphere is cast instead of a ray, and the hit collider may belong to the pickup or to any object
 * below it. Being hidden drops the active pickup and stops scanning. OnSpawn caches the player and
 * the layer mask.
 */
namespace Game.Gameplay
{
    using System.Collections.Generic;
    using UnityEngine;

    public class PickupSensor : ComponentSensor
    {
        [SerializeField]
        private float m_ScanInterval = 0.15f;
        [SerializeField]
        private float m_PickupDistance = 2.5f;

        private Player m_Player;
        private float m_NextScanTime;
        private Pickup m_ActivePickup;
        /// <summary>
        /// Radius of the sphere cast, which gives a little slack around the aim line compared with
        /// a plain ray.
        /// </summary>
        private float m_RaycastRadius = 0.1f;

        private readonly RaycastHit[] m_Hits = new RaycastHit[20];
        private int m_LayerMask;

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            m_Player   = agent as Player;
            m_LayerMask = LayerMask.GetMask("Pickup", "Default", "Interaction");
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (m_NextScanTime > 0f)
            {
                m_NextScanTime -= deltaTime;
                return;
            }

            // The countdown is reset before any check, so every early return below still waits a
            // full interval.
            m_NextScanTime = m_ScanInterval;

            if (m_Player == null)
                return;

            // Hiding clears the active pickup at the next scan tick and skips scanning until the
            // player is no longer hidden.
            if (m_Player.IsHidden)            
            {
                if (m_ActivePickup != null)
                    CleanActivePickup();

                return;
            }

            if (m_Player.GameplayDirector == null)
                return;

            if (m_ActivePickup == null)
            {
                ScanForPickups();
            }
            else
            {
                UpdateActivePickupState();
            }
        }

        private void ScanForPickups()
        {
            List<Pickup> pickups = m_Player.GameplayDirector.Pickups;

            Camera camera    = m_Player.Camera;
            Vector3 startPos = camera.transform.position;
            Vector3 direction = camera.transform.forward;

            for (int i = 0; i < pickups.SafeCount(); i++)
            {
                Pickup pickup = pickups[i];

                Vector3 offsetPosition = pickup.Position - startPos;
                // A pickup's own PickupDistance wins when positive; 0 keeps the serialized default
                // of 2.5.
                float pickupDistance = pickup.Settings.PickupDistance > 0f ? pickup.Settings.PickupDistance : m_PickupDistance;

                // Check If Distance is to far
                if (offsetPosition.magnitude > pickupDistance)
                    continue;

                // Check if attempted scan is Behind us
                bool isBehind = Vector3.Dot(direction, offsetPosition) < 0f;
                // A negative dot product puts the pickup more than 90 degrees from the camera's
                // forward direction.
                if (isBehind == true)
                    continue;

                // The sphere travels along the camera's forward direction up to pickupDistance,
                // ignoring triggers; the mask also includes the Default and Interaction layers, so
                // objects there can be among the hits.
                int hitCount = Physics.SphereCastNonAlloc(startPos, m_RaycastRadius, direction.normalized,
                    m_Hits, pickupDistance, m_LayerMask, QueryTriggerInteraction.Ignore);

                if (hitCount == 0)
                    continue;

                RaycastHit hit = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);

                GameObject hitObject = hit.collider.gameObject;
                Pickup hitPickup     = hitObject.GetComponent<Pickup>();

                if (hitPickup == null)
                    hitPickup = hitObject.GetComponentInParent<Pickup>();

                if (hitPickup == null)
                    continue;

                // Only a hit on this same pickup makes it active; later candidates in the loop are
                // still tested.
                if (hitPickup != pickup)
                    continue;

                SetActiveInteraction(hitPickup);
            }
        }

        /// <summary>
        /// Runs the range, facing and sphere tests again on the active pickup and clears it on the
        /// first test that fails.
        /// </summary>
        private void UpdateActivePickupState()
        {
            Camera camera = m_Player.Camera;
            Vector3 startPos = camera.transform.position;
            Vector3 direction = camera.transform.forward;

            Vector3 offsetPosition = m_ActivePickup.Position - startPos;
            float pickupDistance = m_ActivePickup.Settings.PickupDistance > 0f ? m_ActivePickup.Settings.PickupDistance : m_PickupDistance;

            // Check If Distance is to far
            if (offsetPosition.magnitude > pickupDistance)
            {
                CleanActivePickup();
                return;
            }

            // Check if attempted scan is Behind us
            bool isBehind = Vector3.Dot(direction, offsetPosition) < 0f;
            if (isBehind == true)
            {
                CleanActivePickup();
                return;
            }

            int hitCount = Physics.SphereCastNonAlloc(startPos, m_RaycastRadius, direction.normalized, 
                m_Hits, pickupDistance, m_LayerMask, QueryTriggerInteraction.Ignore);

            if (hitCount == 0)
            {
                CleanActivePickup();
                return;
            }

            RaycastHit hit = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);

            GameObject hitObject = hit.collider.gameObject;
            Pickup hitPickup     = hitObject.GetComponent<Pickup>();

            if (hitPickup == null)
                hitPickup = hitObject.GetComponentInParent<Pickup>();

            // A hit on nothing pickup-related gives null, which also clears the active pickup.
            if (hitPickup != m_ActivePickup)
            {
                CleanActivePickup();
                return;
            }
        }

        private void SetActiveInteraction(Pickup pickup)
        {
            if (m_ActivePickup == pickup)
                return;

            m_ActivePickup = pickup;
            Messages.Send(MessageID.Pickup.Enter, m_ActivePickup, m_Player);
        }

        private void CleanActivePickup()
        {
            // Leave carries null where Enter carries the player; the field is nulled after sending
            // so receivers still get the pickup.
            Messages.Send(MessageID.Pickup.Leave, m_ActivePickup, null);
            m_ActivePickup = null;
        }

        /// <summary>
        /// Editor gizmo: draws a red arrow 3 units long along the camera's forward direction once
        /// the player has been cached.
        /// </summary>
        private void OnDrawGizmos()
        {
            if (m_Player == null)
                return;

            Camera camera = m_Player.Camera;

            Gizmos.color = Color.red;
            GizmoUtils.DrawArrowForGizmo(camera.transform.position, camera.transform.forward * 3f, 0.25f, 20f);
        }
    }
}
