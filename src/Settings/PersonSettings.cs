/*
 * Settings for a person, pairing a fixed wishlist with generator entries that each combine an
 * amount range with a wish priority, under the Person category.
 */
using System;
using UnityEngine;
using Game.Gameplay;
using Game.Attributes;

namespace Game.Settings
{
    [SettingsCategory(CATEGORY)]
    public class PersonSettings : Settings
    {
        public const string CATEGORY = "Person";

        [Serializable]
        public class WishlistConditionData
        {
            public IntRange Amount;
            public EWishPriority Priority;
        }

        public WishList Wishlist;
        public WishlistConditionData[] Generator;

        public override string Category { get { return CATEGORY; } }
    }
}
