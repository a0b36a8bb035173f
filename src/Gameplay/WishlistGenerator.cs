using System.Collections.Generic;
using Game.Settings;

namespace Game.Gameplay
{
    /// <summary>
    /// Builds wishes for every Person setting, skipping items already wished for and items whose
    /// conflicting item is already chosen.
    /// </summary>
    public class WishlistGenerator
    {
        private List<PersonSettings> m_Persons = new List<PersonSettings>(16);
        private List<WishListItem> m_PersonalWishlist = new List<WishListItem>(32);

        public void GenerateWishlist(List<Wish> result)
        {
            // Fills m_Persons and empties it after, so the generator can be reused without
            // leftovers.
            SettingsManager.GetCategory("Person", m_Persons);

            foreach (PersonSettings person in m_Persons)
            {
                GeneratePersonWishlist(person, result);
            }

            m_PersonalWishlist.Clear();
            m_Persons.Clear();
        }

        private void GeneratePersonWishlist(PersonSettings person, List<Wish> result)
        {
            // A person needs both generator rules and wishlist items, or gets no wishes.
            if (person.Generator.SafeLength() == 0)
                return;

            WishListItem[] items = person.Wishlist.Items;
            if (items.SafeLength() == 0)
                return;

            // fill up the per-person wishlist
            // avoid duplicates and wishes with conflicting items
            m_PersonalWishlist.Clear();
            foreach (WishListItem personWish in items)
            {
                // Ignore items from the global wishlist
                if (result.Exists(obj=> obj.Item.ID == personWish.ItemID))
                    continue;

                // Ignore an item this person lists twice
                if (m_PersonalWishlist.Exists(obj => obj.ItemID == personWish.ItemID))
                    continue;

                ItemSettings item = SettingsManager.GetSettings<ItemSettings>(personWish.ItemID);

                // Ignore items with conflicting items active (per-person and global wishlists)
                if (!item.ConflictingItem.IsNullOrEmpty())
                {
                    // Conflicts are checked one way only, against the item's ConflictingItem in
                    // both lists.
                    if (result.Exists(obj => obj.Item.ID == item.ConflictingItem))
                        continue;

                    if (m_PersonalWishlist.Exists(obj => obj.ItemID == item.ConflictingItem))
                        continue;
                }

                m_PersonalWishlist.Add(personWish);
            }

            // Shuffle the personal wishlist
            m_PersonalWishlist.Shuffle();

            // Run through the generators and pick wishes
            foreach (PersonSettings.WishlistConditionData generator in person.Generator)
            {
                TryGenerateWishes(generator, person, result);
            }
        }

        /// <summary>
        /// Generator takes the first matching wishes from the shuffled wishlist
        /// </summary>
        private void TryGenerateWishes(PersonSettings.WishlistConditionData data, PersonSettings person, List<Wish> result)
        {
            // Get random amount
            int amount = data.Amount.GetRandomValue();
            if (amount == 0)
                return;

            int wishes = 0;
            int index = m_PersonalWishlist.Count;
            // Take first wishes
            while(index-- > 0)
            {
                WishListItem personWish = m_PersonalWishlist[index];

                // Enough wishes
                if (wishes == amount)
                    break;

                // Not in range
                if (!personWish.Priority.IsInRange(data.Priority))
                    continue;

                Wish wish = new Wish()
                {
                    Priority = data.Priority,
                    Item = SettingsManager.GetSettings<ItemSettings>(personWish.ItemID),
                    Person = person
                };

                result.Add(wish);
                ++wishes;
                m_PersonalWishlist.RemoveAt(index);
            }
        }
    }
}
