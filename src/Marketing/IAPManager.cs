/*
 * Wraps the IAPManager store singleton. Initialize requests the products; on success it rebuilds
 * the item list from the products that have a settings asset named after them and raises
 * ItemLoaded for each, and on failure it sets IsInitFailure and raises InitFailed. Buying marks
 * the item owned in UserSettings and raises ItemBought. Restoring marks active products owned and
 * raises ItemRestored for every callback. IsItemBought reads only UserSettings, so it reflects
 * whatever these paths have recorded.
 */
using Game.Settings;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Marketing
{
    public class IAPData
    {
        public IAPItemSettings Settings;
        public StoreProduct StoreProduct;

        public IAPData(IAPItemSettings settings, StoreProduct product)
        {
            Settings = settings;
            StoreProduct = product;
        }
    }

    public class InAppPurchaseManager
    {
        /// <summary>
        /// These are public delegate fields rather than events, so assigning one replaces any
        /// handler set earlier.
        /// </summary>
        public Action<IAPData, IAPOperationStatus> ItemRestored = null;
        public Action<IAPData>                     ItemBought   = null;
        public Action<IAPData>                     ItemLoaded   = null;
        public Action                              InitFailed   = null;

        public List<IAPData> Items => m_Items;
        public bool          IsInitFailure { get; private set; }

        #region Singleton

        private static InAppPurchaseManager m_Instance = null;

        public static InAppPurchaseManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new InAppPurchaseManager();
                }

                return m_Instance;
            }
        }

        #endregion
        #region Private Variables
        private List<IAPData> m_Items = new List<IAPData>(4);
        #endregion
        #region Constructor
        private InAppPurchaseManager() { }
        #endregion

        public void Initialize()
        {
            IAPManager.Instance.InitializeIAPManager(OnInitCompleted);
        }

        public void RefreshPurchases()
        {
            IAPManager.Instance.RestorePurchases(OnPurchasesRestored);
        }

        public void BuyItem(IAPItemSettings settings)
        {
            IAPManager.Instance.BuyProduct(settings.ProductName, OnItemBought);
        }

        public IAPData GetItem(IAPItemSettings settings)
        {
            foreach (var item in m_Items)
            {
                // Matching is by settings ID, so a different settings object with the same ID
                // still finds the item. The result is null until the products have loaded.
                if (item.Settings.ID == settings.ID)
                {
                    return item;
                }
            }

            return null;
        }

        public bool IsItemBought(IAPItemSettings settings)
        {
            return UserSettings.GetHasIAP(settings);
        }

        #region Private_Methods

        private void OnItemBought(IAPOperationStatus status, string message, StoreProduct product)
        {
            // Only Fail is rejected; any other status counts as a completed purchase.
            if (status == IAPOperationStatus.Fail)
            {
                return;
            }

            IAPData data = ProductBought(product);

            if (data == null)
            {
                return;
            }

            ItemBought.SafeInvoke(data);
        }

        private void OnInitCompleted(IAPOperationStatus status,
            string message,
            List<StoreProduct> products)
        {
            if (status == IAPOperationStatus.Fail)
            {
                IsInitFailure = true;
                InitFailed.SafeInvoke();
                return;
            }

            LoadProducts(products);
        }

        private void OnPurchasesRestored(IAPOperationStatus status,
            string message,
            StoreProduct product)
        {
            if (status == IAPOperationStatus.Fail)
            {
                ItemRestored.SafeInvoke(null, status);
                return;
            }

            IAPData item = LoadProduct(product);

            ItemRestored.SafeInvoke(item, status);
            // Listeners are told of a restored item even when it is null, for lack of settings, or
            // already listed. Only items new to the list are appended, so repeated restores add no
            // duplicates.
            if (item == null || m_Items.Exists(obj => obj.Settings.ID == item.Settings.ID))
            {
                return;
            }

            m_Items.Add(item);
        }

        private void LoadProducts(List<StoreProduct> products)
        {
            // Clearing first makes the list hold only the latest product set; items added by
            // earlier restores are dropped.
            m_Items.Clear();

            foreach (var product in products)
            {
                IAPData data = LoadProduct(product);

                if (data == null)
                {
                    continue;
                }

                m_Items.Add(data);
                ItemLoaded.SafeInvoke(data);
            }
        }

        private IAPData LoadProduct(StoreProduct product)
        {
            IAPItemSettings settings = LoadSettings(product);
            if (settings == null)
            {
                return null;
            }

            // Only active products are marked owned. An inactive one is still loaded but leaves
            // the stored flag as it was, so an ownership recorded earlier is kept.
            if (product.active)
            {
                UserSettings.SetIAP(settings, true);
            }
            
            return new IAPData(settings, product);
        }

        private IAPData ProductBought(StoreProduct product)
        {
            IAPItemSettings settings = LoadSettings(product);
            if (settings == null)
            {
                return null;
            }

            // A bought product is marked owned without the active check that LoadProduct applies.
            UserSettings.SetIAP(settings, true);
            return new IAPData(settings, product);
        }

        private IAPItemSettings LoadSettings(StoreProduct product)
        {
            string settingsName = GetSettingsName(product.productName);
            IAPItemSettings settings = SettingsManager.GetSettings<IAPItemSettings>(settingsName);

            if (settings == null)
            {
                return null;
            }

            return settings;
        }

        private static string GetSettingsName(string productName)
        {
            // For example, the product name coins_pack becomes the settings name IAP.coins_pack.
            return "IAP." + productName;
        }

        #endregion
    }
}
