/*
 * Lists in-app products as InAppItem entries and shows each one as owned, loading or priced, using
 * data from InAppPurchaseManager. On open every entry is first marked owned or loading, then any
 * product data the manager already holds replaces that with owned or a localized price. The
 * bought, restored and loaded handlers match entries to store data by settings ID.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Game.Marketing;


namespace Game.GUI
{
    public class InAppPuchasesView : View
    {
        Button m_ButtonBack;
        Button m_ButtonRestore;

        List<InAppItem> m_GUIElements = new List<InAppItem>(8);

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnOpen()
        {
            base.OnOpen();
            
            SetInitialStates();
            RefreshProducts();
        }

        void OnButtonBackClicked()
        {
            Frontend.Show<StartView>();
        }

        void OnButtonRestoreClicked()
        {
            InAppPurchaseManager.Instance.RefreshPurchases();
        }

        void OnItemBuy(InAppItem item)
        {
            InAppPurchaseManager.Instance.BuyItem(item.Settings);
        }

        void OnItemBought(IAPData item)
        {
            var guiItem = m_GUIElements.Find((obj) => obj.Settings.ID == item.Settings.ID);
            guiItem.SetOwnedState();
        }

        void OnItemRestored(IAPData item, IAPOperationStatus status)
        {
            // A failed restore leaves the entry in the state it already had.
            if (status == IAPOperationStatus.Fail)
                return;

            var guiItem = m_GUIElements.Find((obj) => obj.Settings.ID == item.Settings.ID);
            SetItemState(guiItem, item);
        }

        void OnItemLoaded(IAPData item)
        {
            var guiItem = m_GUIElements.Find((obj) => obj.Settings.ID == item.Settings.ID);
            SetItemState(guiItem, item);
        }
        
        void SetInitialStates()
        {
            // Ownership is applied first, so bought items show as owned before any store data
            // arrives; RefreshProducts then updates the entries the manager has data for.
            foreach (var guiItem in m_GUIElements)
            {
                bool isBought = InAppPurchaseManager.Instance.IsItemBought(guiItem.Settings);
                if (isBought)
                    guiItem.SetOwnedState();
                else
                    guiItem.SetLoadingState();
            }
        }

        void RefreshProducts()
        {
            foreach(var guiItem in m_GUIElements)
            {
                var item = InAppPurchaseManager.Instance.GetItem(guiItem.Settings);
                if(item != null)
                    SetItemState(guiItem, item);
            }
        }

        void SetItemState(InAppItem guiElement, IAPData data)
        {
            // The code treats an active store product as owned; any other product shows the
            // store's localized price text.
            if (data.StoreProduct.active)
                guiElement.SetOwnedState();
            else
            {
                var product = data.StoreProduct;
                guiElement.SetPriceState(product.localizedPriceString);
            }
        }
    }
}
