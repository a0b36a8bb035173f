/*
 * Pools gameplay effects per prefab. At initialization, each prefab in Prefabs gets an EffectData
 * that creates PreCacheAmount inactive copies under this transform. GetEffect hands out an
 * inactive instance from the matching pool and moves it to the used list. Each OnUpdate sends used
 * instances whose IsFinished is set back to the cache. Callers activate what they get, then end it
 * with Deactivate or let its lifetime run out.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    ///  Service which manages all effects in the game
    /// </summary>
    public class EffectManager : GameplayManager
    {
        [SerializeField] private GameplayEffect[] Prefabs;

        private List<EffectData> m_Effects = new List<EffectData>(0x8);

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            for (int i = 0; i < Prefabs.SafeLength(); i++)
            {
                m_Effects.Add(new EffectData(Prefabs[i], transform));
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            for(int i = 0; i < m_Effects.Count; i++)
            {
                m_Effects[i].Update();
            }
        }

        /// <summary>
        /// Pools are matched by prefab reference, so a prefab that was not registered yields null.
        /// </summary>
        public GameplayEffect GetEffect(GameplayEffect prefab)
        {
            if (prefab == null) return null;

            for(int i = 0; i < m_Effects.Count; i++)
            {
                var effect = m_Effects[i];
                if (effect.Prefab == prefab) return effect.GetCachedItem();
            }

            return null;
        }

        private class EffectData
        {
            public GameplayEffect Prefab; 

            private Transform Parent;
            private List<GameplayEffect> Cache = new List<GameplayEffect>(0x10);
            private List<GameplayEffect> Used = new List<GameplayEffect>(0x10);

            public EffectData(GameplayEffect prefab, Transform parent)
            {
                Prefab = prefab;
                Parent = parent;

                PreCacheItems();
            }

            public GameplayEffect GetCachedItem()
            {
                // An empty cache is refilled with another PreCacheAmount instances, so the pool
                // grows instead of running dry.
                if (Cache.Count == 0) PreCacheItems();

                // Taking from the end keeps RemoveAt from shifting the other elements.
                var index = Cache.Count - 1;
                var item = Cache[index];

                Used.Add(item);

                Cache.RemoveAt(index);
                return item;
            }

            public bool Contains(GameplayEffect item)
            {
                return Used.Contains(item);
            }

            public void ReturnItem(GameplayEffect item)
            {
                // The object is hidden before it goes back to the cache, so every instance handed
                // out starts inactive.
                item.SetActive(false);
                Used.Remove(item);
                Cache.Add(item);
            }

            public void Update()
            {
                int count = Used.Count;
                // Walks backwards because ReturnItem removes from Used; going forwards would skip
                // the item after each removal.
                while(count-- > 0)
                {
                    var item = Used[count];
                    if (item.IsFinished) ReturnItem(item);
                }
            }

            private void PreCacheItems()
            {
                for (int i = 0; i < Prefab.PreCacheAmount; i++)
                {
                    var instance = UnityEngine.Object.Instantiate(Prefab, Parent);
                    instance.SetActive(false);

                    Cache.Add(instance);
                }
            }
        }
    }
}
