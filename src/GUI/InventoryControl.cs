/*
 * Shows the player's inventory as a grid of buttons cloned from a template under the grid, with a
 * detail panel for the chosen item and an empty-state label. On each show it syncs the grid with
 * the player's inventory, hooks the click handlers, selects the first item and updates which texts
 * are visible; on hide it unhooks the handlers. A click or the default focus writes the item's
 * localized name and description into the detail panel, and each detail text's parent is shown
 * only while that text is non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;
using Game.Settings;
using Game.Localization;
namespace Game.GUI
{

    /// <summary>
    /// Inventory control component component.
    /// </summary>
    public class InventoryControl : GUIBehaviour
    {
        private GridLayoutGroup m_Invnetory;
        private InventoryItemControl m_InventoryItemPrefab;
        private Text m_DetailName;
        private Text m_DetailDescription;
        private LocalizedText m_TextEmpty;
        /// <summary>
        /// One control per distinct item ID; a control goes when its item leaves the inventory.
        /// </summary>
        private List<InventoryItemControl> m_InventotyItems = new List<InventoryItemControl>(16);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Invnetory          = GetComponentInChildren<GridLayoutGroup>(true);
            m_InventoryItemPrefab = m_Invnetory.GetComponentInChildren<InventoryItemControl>(true);
            m_DetailName         = this.GetComponentInChildren<Text>("TextDetailName", true);
            m_DetailDescription  = this.GetComponentInChildren<Text>("TextDetailDescription", true);
            m_TextEmpty          = this.GetComponentInChildren<LocalizedText>("TextEmpty", true);

            // The detail texts start blank so SetTextVisibility hides both panels until an item is
            // chosen.
            m_DetailName.text = string.Empty;
            m_DetailDescription.text = string.Empty;
            SetTextVisibility();

            // The template is deactivated so it does not appear in the grid; each clone is
            // activated explicitly.
            m_InventoryItemPrefab.gameObject.SetActive(false);
        }

        protected override void OnShow()
        {
            base.OnShow();
            GenerateInventory();
            // Handlers are registered after GenerateInventory so new clones are included. OnHide
            // removes them, so a clone that survives to the next show is not subscribed twice.
            RegisterHandlers();
            SetDefaultFocus();
            // This call matters when the inventory is empty, because SetDefaultFocus then returns
            // early and never reaches SetDetail.
            SetTextVisibility();
        }

        protected override void OnHide()
        {
            base.OnHide();
            UnregisterHandlers();
        }

        private void OnInventoryItemClicked(InventoryItemControl item)
        {
            SetDetail(item.Settings);
        }

        private void GenerateInventory()
        {
            var player = Frontend.GameplayDirector.Player;
            // FindAll returns a separate list, so removing from m_InventotyItems inside this loop
            // is allowed; looping over the field itself would throw.
            foreach (var control in m_InventotyItems.FindAll(obj => !player.HasInventoryItem(obj.Settings.ID)))
            {
                m_InventotyItems.Remove(control);
                UnityEngine.Object.Destroy(control.gameObject);
                // The detail panel is cleared whenever a shown item is removed, since that item
                // may have been the selected one.
                SetDetail(null);
            }

            foreach (var item in player.Inventory)
            {
                // Items already shown are skipped, so an item ID gets one control even if the
                // inventory holds it twice.
                var exists = m_InventotyItems.Exists(obj => obj.Settings.ID == item.ID);
                if (exists)
                    continue;

                var inventoryItem   = UnityEngine.Object.Instantiate(m_InventoryItemPrefab, m_Invnetory.transform);
                    // Activation and Initialize come before Settings because SetSettings uses the
                    // image and name text that Initialize finds.
                    inventoryItem.gameObject.SetActive(true);
                    inventoryItem.Initialize();
                    inventoryItem.Settings = item;
                m_InventotyItems.Add(inventoryItem);
            }
        }

        private void RegisterHandlers()
        {
            foreach (var item in m_InventotyItems)
            {
                item.Clicked += OnInventoryItemClicked;
            }
        }

        private void UnregisterHandlers()
        {
            foreach (var item in m_InventotyItems)
            {
                item.Clicked -= OnInventoryItemClicked;
            }
        }

        private void SetDetail(ItemSettings settings)
        {
            m_DetailName.text           = (settings != null) ? LocalizationManager.GetText(settings.NameID) : string.Empty;
            m_DetailDescription.text    = (settings != null) ? LocalizationManager.GetText(settings.DescriptionID) : string.Empty;

            SetTextVisibility();
        }

        private void SetTextVisibility()
        {
            // Emptiness is judged by the controls, not the player's inventory, so this is current
            // only after GenerateInventory has run.
            var inventoryEmpty = m_InventotyItems.IsEmpty();

            m_DetailName.transform.parent.gameObject.SetActive(!m_DetailName.text.IsNullOrEmpty());
            m_DetailDescription.transform.parent.gameObject.SetActive(!m_DetailDescription.text.IsNullOrEmpty());
            m_TextEmpty.gameObject.SetActive(inventoryEmpty);
        }

        private void SetDefaultFocus()
        {
            var item = m_InventotyItems.GetFirstOrDefault();
            // With no items nothing is selected and the detail panel is left unchanged.
            if (item == null)
                return;

            item.Select();
            SetDetail(item.Settings);
        }
    }
}
