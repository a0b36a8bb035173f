/*
 * Pools money pickups. At initialization it creates one instance per wishlist entry and puts them
 * in the cache. PlaceMoneyFor takes an item from the end of the cache, or creates one if the cache
 * is empty, then activates it, places it at the pickup with a drop height, and plays an effect
 * chosen by its price. Return deactivates an item and moves it from the used list back to the
 * cache. The director's wishlist is needed at Initialize, and its effect manager on every
 * placement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Provides functionality for spawning money pickups.
    /// </summary>
    public class MoneyManager : GameplayManager
    {
        #region Frontend_Variables

        [SerializeField]
        private Money[]         m_Prefabs = null;
        [SerializeField]
        private MoneyEffect[]   m_EffectPrefabs = null;
        [SerializeField]
        private float           m_DropHeight = 2f;

        #endregion

        #region Private_Variables

        /// <summary>
        /// Stores prefabricated, but unused pickups
        /// to avoid repeatitive instantiating.
        /// </summary>
        private List<Money>         m_Cache = new List<Money>(64);

        /// <summary>
        ///  Stores pickups that currently in scene.
        /// </summary>
        private List<Money>         m_Used = new List<Money>(64);

        #endregion

        #region Public_Methods

        public void Return(Money money)
        {
            ReturnToCache(money);
        }

        /// <summary>
        /// Get pickup from cache and place it on 
        /// ground with Some height.
        /// </summary>
        /// <param name="pickup">Where pickup will be placed.</param>
        public void PlaceMoneyFor(Pickup pickup)
        {
            Money money = GetItem();
            money.SetActive(true);
            money.Place(pickup, m_DropHeight, 1f);

            GameplayEffect effectPrefab = GetEffect(money);
            GameplayEffect effect = GameplayDirector.EffectManager.GetEffect(effectPrefab);

            // The effect manager may return null, in which case the money is placed with no
            // effect.
            if (effect != null)
            {
                effect.Activate(pickup.Position);
            }
        }

        #endregion

        #region Protected_Methods

        protected override void OnInitialize(GameplayDirector director)
        {
            base.OnInitialize(director);

            PrecacheItems();
        }

        #endregion

        #region Private_Methods

        /// <summary>
        /// Precaches one pickup for each
        /// entry of the wishlist.
        /// </summary>
        private void PrecacheItems()
        {
            int count = GameplayDirector.Wishlist.Count;

            for (int i = 0; i < count; i++)
            {
                ReturnToCache(CreateItem());
            }

            // GetItem hands items out starting from the index GetLastIndex gives, so the order
            // this call leaves in the cache decides which prefab appears next.
            m_Cache.Shuffle();
        }

        private void ReturnToCache(Money money)
        {
            money.SetActive(false);
            // List.Remove changes nothing when the item is absent, as with freshly created items
            // during precaching. Returning the same item twice adds it to the cache twice.
            m_Used.Remove(money);
            m_Cache.Add(money);
        }

        private Money GetItem()
        {
            int index = m_Cache.GetLastIndex();
            Money money = null;

            // A negative index means the cache is empty, so a new item is created instead. The
            // pool can therefore grow beyond the precached count.
            if (index < 0) money = CreateItem();
            else
            {
                money = m_Cache[index];
                m_Cache.RemoveAt(index);
            }

            m_Used.Add(money);
            return money;
        }

        private Money CreateItem()
        {
            Money prefab = m_Prefabs.GetRandomElement();
            return Instantiate(prefab, transform);
        }

        private GameplayEffect  GetEffect(Money money)
        {
            int max = m_EffectPrefabs.SafeCount();

            // The scan runs from the end, so when two entries share a price the later one wins.
            // When nothing matches it returns null, and PlaceMoneyFor passes that on to the effect
            // manager.
            for (int i = max - 1; i >= 0; i--)
            {
                MoneyEffect effect = m_EffectPrefabs[i];

                if (effect == null || effect.Price != money.Price)
                {
                    continue;
                }

                return effect.Effect;
            }

            return null;
        }

        #endregion

        [Serializable]
        private class MoneyEffect
        {
            public EPriceType       Price;
            public GameplayEffect   Effect;
        }
    }
}
