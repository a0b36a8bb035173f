/*
 * Finds which interactive object the player's camera is aimed at and announces changes with Enter
 * and Leave messages. OnUpdate scans only every m_ScanInterval seconds. With nothing active it
 * searches the director's list; once an object is active it only checks that this object still
 * passes. A candidate must be shown, within its own scan distance or the settings default, in
 * front of the camera, and be the hit of a camera ray on the Interaction or Default layers, either
 * through its own collider or its direct parent's component. OnSpawn reads the player, settings
 * and layer mask.
 */
namespace Game.Gameplay
{
    using System.Collections.Generic;
    using Game.Settings;
    using UnityEngine;

    public class InteractiveObjectSensor : ComponentSensor
    {
        private Player  m_Player;
        private float   m_InteractiveDistance;
        private float   m_ScanDistance;

        /// <summary>
        /// A countdown in seconds to the next scan, not an absolute time.
        /// </summary>
        private float   m_NextScanTime;
        private float   m_ScanInterval = 0.15f;
        
        private InteractiveObject m_ActiveInteraction;

        /// <summary>
        /// Reused buffer for non-allocating raycasts; at most 20 hits are recorded per cast.
        /// </summary>
        private readonly RaycastHit[] m_Hits = new RaycastHit[20];
        private int m_LayerMask;

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            m_Player                = agent as Player;
            InteractiveObjectSettings interactSettings = m_Player.GameplayDirector.GameSettings.InteractiveObjects;

            m_InteractiveDistance   = interactSettings.InteractiveDistance;
            m_ScanDistance          = interactSettings.ScanDistance;
            m_LayerMask             = LayerMask.GetMask("Interaction", "Default");
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // While the countdown is positive the frame only ticks it down; at 0.15 s and about 60
            // frames per second, a scan runs roughly every tenth frame.
            if (m_NextScanTime > 0f)
            {
                m_NextScanTime -= deltaTime;
                return;
            }

            // The countdown is reset before the null checks, so a missing player or director still
            // waits a full interval before retrying.
            m_NextScanTime = m_ScanInterval;

            if (m_Player == null)
                return;

            if (m_Player.GameplayDirector == null)
                return;

            if (m_ActiveInteraction == null)
            {
                ScanForInteraction();
            }
            else
            {
                UpdateActiveInteractionState();
            }
        }

        private void ScanForInteraction()
        {
            List<InteractiveObject> interactables = m_Player.GameplayDirector.InteractiveObjects;

            Camera  camera    = m_Player.Camera;
            Vector3 startPos  = camera.transform.position;
            Vector3 direction = camera.transform.forward;

            for (int i = 0; i < interactables.SafeCount(); i++)
            {
                InteractiveObject interactable = interactables[i];
                if (interactable.ShowInteraction == false)
                    continue;

                // While the player is hidden, only openable objects can be targeted.
                if ((interactable is OpenableInteractiveObject) == false && m_Player.IsHidden == true)
                    continue;

                // Distance and facing are measured from this sensor's transform, while the ray
                // starts at the camera; a ScanDistance of zero or less on the object falls back to
                // the settings value.
                Vector3 offsetPosition   = interactable.ScanPosition - transform.position;
                float   scanDist      = interactable.ScanDistance > 0f ? interactable.ScanDistance : m_ScanDistance;

                // Check If Distance is to far
                if (offsetPosition.magnitude > scanDist)
                    continue;

                // Check if attempted scan is Behind us
                bool isBehind = Vector3.Dot(direction, offsetPosition) < 0f;
                // A negative dot product means the object lies more than 90 degrees away from the
                // camera's forward direction.
                if (isBehind == true)
                    continue;

                // The ray follows the camera's forward direction rather than pointing at the
                // object, so a candidate counts only when the player aims at it; trigger colliders
                // are ignored.
                int   hitCount   = Physics.RaycastNonAlloc(startPos, direction, m_Hits, scanDist, m_LayerMask, QueryTriggerInteraction.Ignore);

                if (hitCount == 0)
                    continue;

                RaycastHit hit = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);

                GameObject hitObject   = hit.collider.gameObject;
                InteractiveObject hitInteractive = hitObject.GetComponent<InteractiveObject>();

                // A collider on a direct child of the object is accepted; deeper nesting is not.
                if (hitInteractive == null && hitObject.transform.parent != null)
                    hitInteractive = hitObject.transform.parent.GetComponent<InteractiveObject>();

                if (hitInteractive == null)
                    continue;

                // The hit must be this candidate; a hit on another interactable is matched when
                // the loop reaches that one.
                if (hitInteractive != interactable)
                    continue;

                // The loop does not stop at a match; SetActiveInteraction ignores a repeat of the
                // same object.
                SetActiveInteraction(hitInteractive);
            }
        }

        /// <summary>
        /// Applies the range, facing and ray tests again to the active object and clears it on the
        /// first test that fails; ShowInteraction and the hidden state are not checked here.
        /// </summary>
        private void UpdateActiveInteractionState()
        {
            Camera camera = m_Player.Camera;
            Vector3 startPos = camera.transform.position;
            Vector3 direction = camera.transform.forward;

            Vector3 offsetPosition = m_ActiveInteraction.ScanPosition - transform.position;
            float   scanDist       = m_ActiveInteraction.ScanDistance > 0f ? m_ActiveInteraction.ScanDistance : m_ScanDistance;

            // Check If Distance is to far
            if (offsetPosition.magnitude > scanDist)
            {
                CleanActiveInteraction();
                return;
            }

            // Check if attempted scan is Behind us
            bool isBehind = Vector3.Dot(direction, offsetPosition)  < 0f;
            if (isBehind == true)
            {
                CleanActiveInteraction();
                return;
            }

            int hitCount = Physics.RaycastNonAlloc(startPos, direction, m_Hits, scanDist, m_LayerMask, QueryTriggerInteraction.Ignore);

            if (hitCount == 0)
            {
                CleanActiveInteraction();
                return;
            }

            RaycastHit hit          = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);

            GameObject hitObject    = hit.collider.gameObject;
            InteractiveObject hitInteractive = hitObject.GetComponent<InteractiveObject>();

            if (hitInteractive == null && hitObject.transform.parent != null)
                hitInteractive = hitObject.transform.parent.GetComponent<InteractiveObject>();

            // A ray that hits nothing interactive gives null, which also differs from the active
            // object and clears it.
            if (hitInteractive != m_ActiveInteraction)
            {
                CleanActiveInteraction();
                return;
            }
        }

        private void SetActiveInteraction(InteractiveObject interactiveObject)
        {
            // Enter is sent only when the active object actually changes.
            if (m_ActiveInteraction == interactiveObject)
                return;

            m_ActiveInteraction = interactiveObject;
            Messages.Send(MessageID.InteractiveObject.Enter, m_ActiveInteraction, m_Player);
        }

        private void CleanActiveInteraction()
        {
            // Leave is sent before the field is nulled, so receivers get the object being left.
            Messages.Send(MessageID.InteractiveObject.Leave, m_ActiveInteraction, m_Player);
            m_ActiveInteraction = null;
        }
    }
}
