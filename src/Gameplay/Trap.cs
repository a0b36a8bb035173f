using System;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// A trap handed out by the TrapsManager's cache. The player stepping into its trigger collider
    /// springs it once per spawn; escaping it (HUDTrapEscapeControl) despawns it back to the cache.
    /// </summary>
    public class Trap : BaseBehaviour, ICacheableObject
    {
        [SerializeField]
        private float m_DisarmDuration = 2f;

        /// <summary>
        /// A plain delegate, not an event: the TrapsManager assigns and clears it with =.
        /// </summary>
        public Action<Trap> Despawned;

        private GameplayDirector m_Director;
        private ReturnToCacheDelegate m_ReturnToCache;
        private bool m_IsTriggered;

        public bool IsActive { get; private set; }

        /// <summary>
        /// How long the escape control must be held.
        /// </summary>
        public float DisarmDuration
        {
            get { return m_DisarmDuration; }
        }

        /// <summary>
        /// The prefab's name, which is the cache key.
        /// </summary>
        string ICacheableObject.ID
        {
            get { return name; }
        }

        ReturnToCacheDelegate ICacheableObject.ReturnToCache
        {
            set { m_ReturnToCache = value; }
        }

        public void Initialize(GameplayDirector director)
        {
            m_Director = director;

            // Instantiate names a clone "Name(Clone)"; keeping the prefab's name keeps the ID equal
            // to the key the cache created it for.
            name = name.Replace("(Clone)", string.Empty);
        }

        public void Spawn()
        {
            m_IsTriggered = false;
            IsActive = true;
            SetActive(true);
        }

        public void Despawn()
        {
            Despawned.SafeInvoke(this);

            ReturnToCache();
        }

        public void ReturnToCache()
        {
            IsActive = false;
            SetActive(false);

            if (m_ReturnToCache != null)
            {
                m_ReturnToCache(this);
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (!IsActive || m_IsTriggered)
            {
                return;
            }

            // Only the player springs it; guards and visitors walk through.
            if (other.GetComponent<Agent>() != m_Director.Player)
            {
                return;
            }

            m_IsTriggered = true;
            Messages.Send(MessageID.Trap.Triggered, this, m_Director.Player);
        }
    }
}
