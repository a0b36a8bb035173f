/*
 * Shows the wish list as a grid of item icons cloned from a template item found under the grid. A
 * Wishlist.Generated message discards every clone and builds one per wish. Each OnShow then
 * reconciles the grid with the director's wish list by item ID: it adds any missing clone and
 * marks as finished the wishes that are no longer among the player's remaining wishes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;

namespace Game.GUI
{
    /// <summary>
    /// HUD wish list display.
    /// </summary>
    public class HUDWishListControl : HUDControl
    {
        private WishListItemControl m_Prefab;
        private GridLayoutGroup m_Grid;
        /// <summary>
        /// Holds the live clones only; the template in m_Prefab is never added.
        /// </summary>
        private List<WishListItemControl> m_Items = new List<WishListItemControl>(16);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Grid = GetComponentInChildren<GridLayoutGroup>(true);
            m_Prefab = m_Grid.GetComponentInChildren<WishListItemControl>(true);

            Messages.Subscribe(MessageID.Wishlist.Generated, this, OnWishlistGenerated);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();
            Messages.Unsubscribe(MessageID.Wishlist.Generated, this, OnWishlistGenerated);
        }

        protected override void OnShow()
        {
            base.OnShow();
            GenerateWishlist();
        }

        /// <summary>
        /// Replaces the items of an earlier list with one item per wish; GenerateWishlist matches
        /// later by item ID.
        /// </summary>
        private void OnWishlistGenerated(object sender, object data)
        {
            foreach (var old in m_Items)
            {
                UnityEngine.Object.Destroy(old.gameObject);
            }
            m_Items.Clear();

            var wishlist = Frontend.GameplayDirector.Wishlist;
            foreach (var entry in wishlist)
            {
                // Each clone is initialized before Settings is assigned because SetSettings writes
                // to the image that Initialize finds.
                var item = UnityEngine.Object.Instantiate(m_Prefab, m_Grid.transform);
                    item.Initialize();
                    item.gameObject.SetActive(true);
                    item.Settings = entry.Item;
                m_Items.Add(item);
            }

            // The template is hidden after cloning so it does not show up as an extra grid cell.
            m_Prefab.gameObject.SetActive(false);
        }

        private void GenerateWishlist()
        {
            var director = Frontend.GameplayDirector;
            var player = director.Player;
            var wishlist = director.Wishlist;

            foreach (var wish in wishlist)
            {
                // Clones are matched by item ID, so two wishes for the same item share one clone.
                var item = m_Items.Find(obj => obj.Settings.ID == wish.Item.ID);
                if (item == null)
                {
                    item = UnityEngine.Object.Instantiate(m_Prefab, m_Grid.transform);
                        item.gameObject.SetActive(true);
                        item.Initialize();
                        item.Settings = wish.Item;
                    m_Items.Add(item);
                }

                if(!player.RemainingWishes.Contains(wish))
                {
                    item.IsFinished = true;
                    // A grid layout orders cells by sibling index, so moving a finished item last
                    // gathers the completed wishes at the end of the grid.
                    item.RectTransform.SetAsLastSibling();
                }
            }
        }
    }
}
