/*
 * Defines the item settings family. ItemSettings holds what every item shares, including the
 * pickup prefab and the required and conflicting item IDs, and exposes its icon and name ID as
 * hint data. Booster and inventory items redeclare CATEGORY and override Category, so their IDs
 * and load paths differ. For example, a booster with key x gets the ID "Booster.x" and is loaded
 * from "Settings/Settings_Boosters".
 */
using UnityEngine;
using Game.Gameplay;
using Game.Settings;
using Game.Attributes;

namespace Game.Settings
{
    [SettingsCategory(CATEGORY)]
    public class BoosterItemSettings : ItemSettings
    {
        public new const string CATEGORY = "Booster";

        public Game.RPG.AttributeData[] Modifiers;

        public override string Category { get { return CATEGORY; } }
    }

    /// <summary>
    /// Has no category attribute or Category override of its own, so its subclasses report "Item"
    /// unless they override Category.
    /// </summary>
    public abstract class ConsumableItemSettings : ItemSettings
    {
    }
    
    [SettingsCategory(CATEGORY)]
    public class InventoryItemSettings : ItemSettings
    {
        public new const string CATEGORY = "InventoryItem";

        public override string Category { get { return CATEGORY; } }
    }
    
    [SettingsCategory(CATEGORY)]
    public class ItemSettings : Settings, IHintItem
    {
        public const string CATEGORY = "Item";

        [SettingsID(typeof(InventoryItemSettings))]
        public string[] RequiredItems;

        [SettingsID(typeof(ItemSettings))]
        public string ConflictingItem;

        public float PickupDistance = 0.0f;
        public bool IsOptional = false;
        public bool IsHeavyObject = false;

        public Pickup Prefab;

        public override string Category { get { return CATEGORY; } }
        Sprite IHintItem.Icon { get { return this.Icon; } }
        int IHintItem.LabelID { get { return this.NameID; } }
        string IHintItem.Label { get { return string.Empty; } }
    }
}
