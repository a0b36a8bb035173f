/*
 * Spawns traps through a cache keyed by item ID, creating each instance from the prefab whose name
 * matches the ID, and keeps a list of the traps currently spawned. Every spawned trap gets
 * OnDespawned as its Despawned callback, which removes the trap from the list and clears the
 * callback. Initialization builds the cache and then requests and returns one item per prefab
 * name.
 */
#pragma warning disable

using Game;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class TrapsManager : GameplayManager
    {
        [SerializeField]
        private Trap[]  m_Prefabs = null;

        private Cache   m_Cache;

        private List<Trap> m_SpawnedTraps = new List<Trap>();

        public Trap SpawnTrap(Vector3 position)
        {
            Trap trap = GetTrap();
            trap.Position = position;
            trap.Despawned = OnDespawned;
            trap.Spawn();

            m_SpawnedTraps.Add(trap);

            return trap;
        }

        public void DespawnAll()
        {
            int i = m_SpawnedTraps.SafeCount();

            // If Despawn fires the Despawned callback, the trap leaves the list during the loop.
            // Walking from the end keeps the indices still to be visited valid.
            while (i-- > 0)
            {
                m_SpawnedTraps[i].Despawn();
            }
        }

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            m_Cache = new Cache(CreateItem, 3);

            //Precache
            PreCacheItems();
        }

        private void OnDespawned(Trap trap)
        {
            m_SpawnedTraps.Remove(trap);

            trap.Despawned = null;
        }

        private ICacheableObject CreateItem(string itemID)
        {
            Trap prefab = GetPrefab(itemID);

            if (prefab == null)
            {
                return null;
            }

            Trap trap = Instantiate(prefab, transform);

            trap.Initialize(GameplayDirector);
            trap.SetActive(false);

            return trap;
        }

        private Trap GetPrefab(string name)
        {
            for (int i = 0; i < m_Prefabs.SafeLength(); i++)
            {
                Trap prefab = m_Prefabs[i];

                if (prefab == null) continue;

                if (prefab.name == name)
                {
                    return prefab;
                }
            }

            return null;
        }

        private void PreCacheItems()
        {
            for (int i = 0; i < m_Prefabs.SafeLength(); i++)
            {
                if (m_Prefabs[i] == null) continue;

                // Each prefab's name is used as the ID, the same key GetPrefab matches when
                // CreateItem has to build a trap.
                Trap trap = m_Cache.Get(m_Prefabs[i].name) as Trap;
                trap.ReturnToCache();
            }
        }

        private Trap GetTrap()
        {
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            // The first prefab in the list; empty slots are passed over.
            Trap prefab = System.Array.Find(m_Prefabs, obj => obj != null);

            // The cache is asked by the prefab's ICacheableObject ID rather than its name.
            // CreateItem resolves IDs through GetPrefab by prefab name, so this ID must equal that
            // name for a new trap to be built.
            return m_Cache.Get(((ICacheableObject)prefab).ID) as Trap;
        }

        private Trap GetTrap(string trapID)
        {
            if (m_Prefabs.SafeLength() == 0)
            {
                return null;
            }

            return m_Cache.Get(trapID) as Trap;
        }
    }
}
