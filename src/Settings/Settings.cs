/*
 * Provides the base for all settings assets: a local key, localized name and description IDs, an
 * icon and an image. Each asset's ID has the form Category.key, so the key "Guard" on
 * AgentSettings becomes "Agent.Guard". SettingsAsset is the container loaded per category, and the
 * agent, NPC and emote settings build on this base.
 */
using System;
using UnityEngine;
using Game.Attributes;
using Game.Gameplay;

namespace Game.Settings
{
    [Serializable]
    public abstract class Settings : ScriptableObject, ISettings
    {
        public string m_ID;

        [Space]
        [Header("Settings")]
        [LocalizeID]
        public int m_NameID;
        [LocalizeID]
        public int m_DescriptionID;
        public Sprite m_Icon;
        public Sprite m_Image;

        public abstract string Category { get; }

        /// <summary>
        /// Lookups split off the category at the first dot only, so a key that itself contains dots
        /// still resolves to the right category.
        /// </summary>
        public virtual string ID { get { return string.Format("{0}.{1}", Category, m_ID); } }
        public virtual int NameID { get { return m_NameID; } }
        public virtual int DescriptionID { get { return m_DescriptionID; } }
        public virtual Sprite Icon { get { return m_Icon; } }
        public virtual Sprite Image { get { return m_Image; } }
    }

    public sealed class SettingsAsset : ScriptableObject
    {
        public Settings[] Settings;
    }

    [SettingsCategory(CATEGORY)]
    public class AgentSettings : Settings
    {
        public const string CATEGORY = "Agent";

        public Agent Prefab;
        public float Speed = 2.0f;
        public float RunSpeed = 4.0f;
        public float CrouchSpeed = 0.0f;

        [Header("Weapon Settings")]
        [SettingsID(typeof(InventoryItemSettings))]
        public string MeleeWeaponID;

        [Header("Chat Settings")]
        public Sprite[] ChatIcons;
        [SettingsID(typeof(EmoteSettings))]
        public string PlayerInBoxEmoteID;
        public FloatRange EmoteReuseTime = new FloatRange(120.0f, 300.0f);

        public override string Category { get { return CATEGORY; } }
    }

    /// <summary>
    /// Carries no category attribute and inherits Category, so its entries share the Agent category
    /// and ID prefix.
    /// </summary>
    public class NPCSettings : AgentSettings
    { 
    }

    [SettingsCategory(CATEGORY)]
    public class EmoteSettings : Settings
    {
        public const string CATEGORY = "Emote";

        public Sounds Sounds;

        public override string Category { get { return CATEGORY; } }
    }
}
