/*
 * On entry, sends the director's player to a random destination point and plays an activation clip
 * through the frontend audio source. Initialize starts this object's AudioSource and builds the
 * destination list from the serialized array.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class TeleportZone : Trigger
    {
        [SerializeField]
        private TeleportPoint[] m_Destinations;

        [Header("Sounds")]
        [SerializeField]
        private AudioClip m_ActivatedSound;

        [SerializeField]
        private AudioClip m_RunningSound;

        private AudioSource m_Audio;
        private List<TeleportPoint> m_TeleportDestinations = new List<TeleportPoint>(8);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Audio = GetComponent<AudioSource>();
            m_Audio.Play();

            m_TeleportDestinations.AddRangeNotNull(m_Destinations);
        }

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            TeleportPoint destination = GetRandomDestination();
            // A null pick skips both the sound and the teleport.
            if (destination == null)
                return;

            GameplayDirector.Scene.Frontend.AudioSource.PlayOneShot(m_ActivatedSound);
            // Teleports GameplayDirector.Player, not the player argument.
            GameplayDirector.Player.TeleportTo(destination);
        }

        private TeleportPoint GetRandomDestination()
        {
            return m_TeleportDestinations.GetRandomElement();
        }
    }
}
