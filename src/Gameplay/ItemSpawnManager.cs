/*
 * Places item pickups at spawn points of type T using two pools: reserved points, which list the
 * item IDs they accept, and common points, which accept any item. LoadSpawnPoints fills the pools.
 * SpawnItem takes a random matching point out of its pool for one item. SpawnForcedItems and
 * SpawnDebugItems spawn every listed item at given points without changing the pools. All spawning
 * goes through SpawnItem_Internal, which builds the pickup from its ItemSettings, parents it,
 * calls the pickup's Spawn with the point and GameplayDirector, then applies the point's object
 * toggles and orientation.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Settings;

namespace Game.Gameplay
{
    public class ItemSpawnManager<T> where T : SpawnPoint, IItemSpawnPoint
    {
        private GameObject Parent;

        private List<T> m_UsedItemSpawnPoints = new List<T>(64);
        private List<T> m_AllSpawnPoints = new List<T>(64);
        /// <summary>
        /// Scratch list that SpawnItem clears and refills on each call, so the same list is reused
        /// across calls.
        /// </summary>
        private List<T> m_AvailableItemSpawnPoints = new List<T>(32);
        private List<T> m_ReservedItemSpawnPoints = new List<T>(32);
        private List<T> m_CommonItemSpawnPoints = new List<T>(32);

        public List<T> SpawnPoints
        {
            get { return m_AllSpawnPoints; }
        }

        private GameplayDirector GameplayDirector
        { get; set; }

        public ItemSpawnManager(GameplayDirector director, GameObject parent)
        {
            this.GameplayDirector = director;
            this.Parent = parent;
        }

        /// <summary>
        /// Load spawn points stored in map scene 
        /// </summary>
        public void LoadSpawnPoints(SpawnPoint[] spawnPoints)
        {
            // Iterates backwards, so the pools hold points in reverse array order. Elements that
            // are not a T fail the as-cast and are skipped.
            int i = spawnPoints.SafeLength();
            while (i-- > 0)
            {
                T spawnPoint = spawnPoints[i] as T;
                if (spawnPoint == null)
                {
                    continue;
                }
                // A point with any allowed item is reserved for those items; a point with none
                // accepts any item.
                if (spawnPoint.AllowedItems.SafeLength() > 0)
                {
                    m_ReservedItemSpawnPoints.Add(spawnPoint);
                }
                else
                {
                    m_CommonItemSpawnPoints.Add(spawnPoint);
                }
                m_AllSpawnPoints.Add(spawnPoint);
            }
        }

        /// <summary>
        /// Spawn random item to one of compatible spawn points
        /// </summary>
        /// <param name="settings"></param>
        /// <returns></returns>
        public Pickup SpawnItem(ItemSettings settings)
        {
            string id = settings.ID;

            // Reserved points are preferred, and common points are only considered when no
            // remaining reserved point lists this ID. Example: reserved A accepts only X, and
            // common points C and D exist. Spawning X picks A; a second X, with A already removed,
            // picks C or D with equal odds; spawning Y picks C or D.
            m_AvailableItemSpawnPoints.Clear();

            // Check reserved spawnpoints
            GetReservedItemSpawnPoints(id, m_AvailableItemSpawnPoints);

            // Or use common spawnpoints
            if (m_AvailableItemSpawnPoints.IsEmpty())
            {
                m_AvailableItemSpawnPoints.AddRange(m_CommonItemSpawnPoints);
            }

            // Returns null when no point remains for this item; a failed creation also surfaces as
            // null from the last line.
            if (m_AvailableItemSpawnPoints.IsEmpty())
            {
                return null;
            }

            int index = Random.Range(0, m_AvailableItemSpawnPoints.Count);
            T spawnPoint = m_AvailableItemSpawnPoints[index];

            // The chosen point leaves its pool and is recorded as used before the pickup is
            // created, so it is not offered again even if creation returns null.
            if (spawnPoint.AllowedItems.SafeLength() > 0)
            {
                m_ReservedItemSpawnPoints.Remove(spawnPoint);
            }
            else
            {
                m_CommonItemSpawnPoints.Remove(spawnPoint);
            }

            m_UsedItemSpawnPoints.Add(spawnPoint);

            return SpawnItem_Internal(id, spawnPoint);
        }

        /// <summary>
        /// Spawn all items from spawnpoint
        /// </summary>
        /// <param name="spawnPoint"></param>
        /// <param name="result"></param>
        public void SpawnDebugItems(T spawnPoint, List<Pickup> result)
        {
            if (spawnPoint == null)
            {
                return;
            }

            string[] items = spawnPoint.AllowedItems;
            foreach (string item in items)
            {
                Pickup pickup = SpawnItem_Internal(item, spawnPoint);
                result.AddNotNull<Pickup>(pickup);
            }
        }
        
        /// <summary>
        /// Spawn the items, which have enabled the force spawn option
        /// </summary>
        /// <param name="pickups"></param>
        public void SpawnForcedItems(List<Pickup> pickups)
        {
            // Only reserved points with ForceSpawn set produce pickups, one per allowed ID, all at
            // that same point. The pools are left as they were.
            for (int i = 0; i < m_ReservedItemSpawnPoints.Count; i++)
            {
                T spawnPoint = m_ReservedItemSpawnPoints[i];
                if (!spawnPoint.ForceSpawn)
                {
                    continue;
                }
                string[] items = spawnPoint.AllowedItems;
                foreach (string id in items)
                {
                    pickups.AddNotNull(SpawnItem_Internal(id, spawnPoint));
                }
            }
        }

        private bool GetReservedItemSpawnPoints(string itemID, List<T> spawnpoints)
        {
            // Appends to the caller's list without clearing it; SpawnItem clears it beforehand.
            // The break adds a point at most once, even if the point lists the ID twice.
            for (int i = 0; i < m_ReservedItemSpawnPoints.SafeCount(); i++)
            {
                T spawnPoint = m_ReservedItemSpawnPoints[i];

                string[] items = spawnPoint.AllowedItems;                
                if (items.SafeLength() == 0)
                {
                    continue;
                }

                for (int e = 0; e < items.Length; e++)
                {
                    if (items[e] == itemID)
                    {
                        spawnpoints.Add(spawnPoint);
                        break;
                    }
                }
            }

            return spawnpoints.Count > 0;
        }

        private Pickup CreateItem(string itemID)
        {
            // Returns null for an unknown ID or for an item without a prefab; callers treat null
            // as nothing spawned.
            ItemSettings settings = SettingsManager.GetSettings<ItemSettings>(itemID);
            if (settings == null)
            {
                return null;
            }

            if (settings.Prefab == null)
            {
                return null;
            }

            Pickup pickup = GameObject.Instantiate<Pickup>(settings.Prefab);
            // The instance stays inactive while Initialize runs and is only activated after
            // SpawnItem_Internal has parented it.
            pickup.SetActive(false);
            pickup.Initialize(settings);

            return pickup;
        }

        private Pickup SpawnItem_Internal(string itemID, T spawnPoint)
        {
            Pickup pickup = this.CreateItem(itemID);
            if (pickup == null)
            {
                return null;
            }

            pickup.transform.SetParent(this.Parent.transform, true);
            pickup.SetActive(true);

            pickup.Spawn(spawnPoint, this.GameplayDirector);

            for (int i = 0; i < spawnPoint.ToDeactivate.SafeLength(); i++)
            {
                GameObject obj = spawnPoint.ToDeactivate[i];
                if (obj == null)
                {
                    continue;
                }
                obj.SetActive(false);
            }

            for (int i = 0; i < spawnPoint.ToActivate.SafeLength(); i++)
            {
                GameObject obj = spawnPoint.ToActivate[i];
                if (obj == null)
                {
                    continue;
                }
                obj.SetActive(true);
            }

            // Forward is applied first. When SyncRotation is also set, the full rotation copied
            // from the point overrides it.
            if (!spawnPoint.IgnoreForwardRotation)
            {
                pickup.transform.forward = spawnPoint.Forward;
            }

            if (spawnPoint.SyncRotation)
            {
                pickup.transform.rotation = spawnPoint.transform.rotation;
            }

            return pickup;
        }
    }
}
