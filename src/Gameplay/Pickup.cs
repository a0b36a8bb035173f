using System.Collections.Generic;
using Game.Attributes;
using Game.RPG;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// An item the player can take: a wish item, an inventory item or a booster. Spawned pickups get
    /// their settings from the spawner; one placed in the level finds them by m_SettingsID when the
    /// director initializes it.
    /// </summary>
    public class Pickup : BaseBehaviour, IGameplayObject, IHintItem, IAttributeModifier
    {
        /// <summary>
        /// Read only for a pickup placed in the level.
        /// </summary>
        [SettingsID(typeof(ItemSettings))]
        [SerializeField]
        private string m_SettingsID;

        private GameplayDirector m_Director;
        private bool m_IsInitialized;
        private bool m_IsTaken;

        public ItemSettings Settings { get; private set; }

        /// <summary>
        /// Null for items nobody wishes for.
        /// </summary>
        public Wish Wish { get; private set; }

        Sprite IHintItem.Icon { get { return Settings.Icon; } }
        int IHintItem.LabelID { get { return Settings.NameID; } }
        string IHintItem.Label { get { return string.Empty; } }

        bool IGameplayObject.IsInitialized { get { return m_IsInitialized; } }
        GameplayDirector IGameplayObject.GameplayDirector { get { return m_Director; } }

        public void Initialize(ItemSettings settings)
        {
            Settings = settings;
        }

        public void Initialize(Wish wish)
        {
            Wish = wish;
        }

        /// <summary>
        /// Places the pickup at the point and plays the point's spawn effect there, or at the
        /// effect's own position when it has one.
        /// </summary>
        public void Spawn(IItemSpawnPoint spawnPoint, GameplayDirector director)
        {
            m_Director = director;
            Position = spawnPoint.Position;

            GameplayEffectData effectData = spawnPoint.EffectData;
            if (effectData == null)
            {
                return;
            }

            GameplayEffect effect = director.EffectManager.GetEffect(effectData.Effect);
            if (effect == null)
            {
                return;
            }

            effect.Activate(effectData.Position != null ? effectData.Position.position : Position);
        }

        public bool CanTake()
        {
            return !m_IsTaken;
        }

        /// <summary>
        /// A taken pickup leaves the level. A booster's modifiers go to the player's attributes,
        /// which expire them after their durations.
        /// </summary>
        public bool Take(Player player)
        {
            if (!CanTake())
            {
                return false;
            }

            m_IsTaken = true;
            player.Attributes.Register(this);
            SetActive(false);

            return true;
        }

        void IAttributeModifier.GetModifiers(List<AttributeData> list)
        {
            BoosterItemSettings booster = Settings as BoosterItemSettings;
            if (booster == null || booster.Modifiers == null)
            {
                return;
            }

            list.AddRange(booster.Modifiers);
        }

        #region IGameplayObject

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            Settings = SettingsManager.GetSettings<ItemSettings>(m_SettingsID);
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        /// <summary>
        /// A taken pickup stays taken after the player is caught.
        /// </summary>
        void IGameplayObject.Reset()
        {
        }

        #endregion
    }
}
