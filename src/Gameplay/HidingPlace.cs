/*
 * A fixed hiding spot. Its trigger collider records the player on entry and clears it on exit,
 * sending area messages. Use and Leave only broadcast enter and leave messages for other
 * listeners. Initialization stores the director and the camera holder's local rotation, which
 * Leave restores, and OnDrawGizmos shows the trigger volume in the editor.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    ///  Place where the player can hide
    /// </summary>
    [RequireComponent(typeof(BoxCollider))]
    public class HidingPlace : BaseBehaviour, IGameplayObject, IHidingPlace
    {
        [SerializeField] private Transform m_CameraHolder;

        private GameplayDirector m_Director;
        private Quaternion m_CameraHolderRotation;

        private bool m_IsInitialized;

        public Transform CameraHolder
        {
            get { return m_CameraHolder; }
        }

        public Player Player
        {
            get;
            private set;
        }

        #region IGameplayObject

        bool IGameplayObject.IsInitialized
        {
            get { return m_IsInitialized; }
        }

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return m_Director; }
        }

        /// <summary>
        /// Must run before the trigger fires, since OnTriggerEnter reads the player from the
        /// director.
        /// </summary>
        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;

            m_CameraHolderRotation = m_CameraHolder.localRotation;

            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        #endregion

        void IHidingPlace.Use() { Use(); }

        void IHidingPlace.Leave() { Leave(); }

        Player IHidingPlace.Player
        {
            get { return Player; }
        }

        public void Use()
        {
            Messages.Send(MessageID.HidingPlace.Enter, this);
        }

        public void Leave()
        {
            Messages.Send(MessageID.HidingPlace.Leave, this);
            // Resets the camera holder to the rotation captured in Initialize, so any rotation
            // applied while hidden is dropped.
            m_CameraHolder.localRotation = m_CameraHolderRotation;
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!other.CompareTag("Player")) return;

            Player = m_Director.Player;
            Messages.Send(MessageID.HidingPlace.AreaEnter, this);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player")) return;

            Messages.Send(MessageID.HidingPlace.AreaLeave, this);
            Player = null;
        }

        private void OnDrawGizmos()
        {
            var colliders = GetComponents<BoxCollider>();
            BoxCollider searchedCollider = null;
            for (int i = 0; i < colliders.SafeLength(); i++)
            {
                // Uses the first trigger BoxCollider, the one that marks the hiding area.
                if (colliders[i].isTrigger) { searchedCollider = colliders[i]; break; }
            }

            if (searchedCollider == null) return;

            Gizmos.color = new Color(0, 255, 0, 0.25f);

            // The matrix puts the gizmo in the object's local space, so the collider's center and
            // size are drawn with the transform's position, rotation and scale.
            Matrix4x4 rotationMatrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = rotationMatrix;
            Gizmos.DrawCube(searchedCollider.center, searchedCollider.size);
        }
    }
}
