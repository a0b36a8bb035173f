/*
 * Serializable list of wished items, each naming an ItemSettings ID and a priority range that by
 * default spans VeryLow to VeryHigh.
 */
using System;
using Game.Gameplay;
using Game.Attributes;

namespace Game.Settings
{
    [Serializable]
    public class WishList
    {
        public WishListItem[] Items;
    }

    [Serializable]
    public class WishListItem
    {
        [SettingsID(typeof(ItemSettings))]
        public string ItemID;
        public WishPriorityRange Priority = new WishPriorityRange(EWishPriority.VeryLow, EWishPriority.VeryHigh);
    }
}
