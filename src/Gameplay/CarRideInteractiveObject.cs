/*
 * Turns an animated interactive object into a ride the player can mount, with a three-step cycle.
 * The first interaction only activates it, the next moves the player camera to m_CameraHolder with
 * m_FOV, and the one after gives the camera back and leaves the ride active. When the base
 * countdown ends, or the player-caught message arrives, the ride drops to Inactive and the camera
 * is returned. IsPlayerInside reports the Inside state through IMountObject.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Animated interactive object the player can get into
    /// </summary>
    public class CarRideInteractiveObject : AnimatedInteractiveObject, IMountObject
    {
        private enum EState
        {
            Inactive, Active, Inside
        }

        #region Serialized Fields

        [Header("Car Ride")]
        [SerializeField] private Transform m_CameraHolder;
        [SerializeField, Range(60f,120f)] private float m_FOV = 60f;

        #endregion

        private EState m_State;

        #region MonoBehaviour

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Paired with the Unsubscribe in OnDeinitialized, so the handler does not outlive the
            // object's initialized lifetime.
            Messages.Subscribe(MessageID.Player.Catched, this, OnPlayerCatched);
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();

            Messages.Unsubscribe(MessageID.Player.Catched, this, OnPlayerCatched);
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            var player = agent as Player;

            if (m_State == EState.Inactive)
            {
                m_State = EState.Active;
                return;
            }

            // From Inside, the next interaction falls to the else branch and takes the player out.
            if (m_State == EState.Active)
            {
                m_State = EState.Inside;
                player.SetCameraParent(m_CameraHolder, m_FOV);
            }
            else
            {
                player.ReturnCamera();
                m_State = EState.Active;
            }
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // The camera is returned only if it was moved into the car.
            if (m_State == EState.Inside) GameplayDirector.Player.ReturnCamera();

            m_State = EState.Inactive;
        }

        #endregion

        #region IMount

        bool IMountObject.IsPlayerInside
        {
            get { return m_State == EState.Inside; }
        }

        #endregion

        #region Messages

        private void OnPlayerCatched(object sender, object data)
        {
            m_State = EState.Inactive;
            GameplayDirector.Player.ReturnCamera();
        }

        #endregion
    }
}
