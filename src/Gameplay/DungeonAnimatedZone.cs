/*
 * Plays the idle animation of every HangingBody under this object while a Player-tagged collider
 * is inside the box, and stops them when it leaves. The bodies are gathered once in Initialize, so
 * entries before then find an empty list and do nothing, and bodies added later are not included.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(BoxCollider))]
    public class DungeonAnimatedZone : BaseBehaviour, IGameplayObject
    {
        private GameplayDirector m_Director;
        private bool m_IsInitialized;
        private List<HangingBody> m_Bodies = new List<HangingBody>(4);

        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            // GetComponentsInChildren without an argument skips inactive children, so hanging
            // bodies disabled at this point are never animated.
            m_Bodies.AddRange(GetComponentsInChildren<HangingBody>());
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!IsPlayer(other))
                return;

            StartAnimations();
        }

        private void OnTriggerExit(Collider other)
        {
            if (!IsPlayer(other))
                return;

            StopAnimations();
        }

        private bool IsPlayer(Collider collider)
        {
            // Only the tag is checked; unlike Trigger, no Agent component is needed.
            return collider.CompareTag("Player");
        }

        private void StartAnimations()
        {
            foreach(HangingBody body in m_Bodies)
            {
                body.Idle();
            }
        }

        private void StopAnimations()
        {
            foreach (HangingBody body in m_Bodies)
            {
                body.Stop();
            }
        }

        private void OnDrawGizmos()
        {
            BoxCollider coll = GetComponent<BoxCollider>();
            Gizmos.color = new Color(255.0f, 255.0f, 0, 0.25f);
            Matrix4x4 mat = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = mat;
            Gizmos.DrawCube(coll.center, coll.size);
        }
    }
}
