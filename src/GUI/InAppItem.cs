/*
 * Presents one purchasable item. Its serialized ID resolves lazily to IAPItemSettings, and during
 * OnInitialize the name and description from those settings fill the header and description texts.
 * The caller sets the buy button's label and enabled state through the owned, price and loading
 * states. Clicks go to the BuyClick callback, which OnDeinitialize clears together with the button
 * listeners.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Game.Attributes;
using Game.Gameplay;
using Game.Settings;
using Game.Localization;

namespace Game.GUI
{
    /// <summary>
    /// In-App item content component.
    /// </summary>
    public class InAppItem : GUIBehaviour
    {
        /// <summary>
        /// This is the key passed to SettingsManager.GetSettings to look up the IAPItemSettings
        /// entry.
        /// </summary>
        [SerializeField, SettingsID(typeof(IAPItemSettings))]
        private string m_ItemID;

        private Button m_ButtonBuy;
        private Text m_TextBuy;
        private Text m_TextHeader;
        private Text m_TextDescription;
        private IAPItemSettings m_Settings;

        public Action<InAppItem> BuyClick { get; set; }
        public IAPItemSettings Settings { get { return GetSettings(); } }


        public void SetOwnedState()
        {
            m_TextBuy.text = LocalizationManager.GetText(1105);
            // Disabling the Button component stops it reacting to clicks, so BuyClick is not
            // raised for an owned item.
            m_ButtonBuy.enabled = false;
        }
        public void SetPriceState(string price)
        {
            m_TextBuy.text = price;
            m_ButtonBuy.enabled = true;
        }

        public void SetLoadingState()
        {
            m_TextBuy.text = LocalizationManager.GetText(1106);
            m_ButtonBuy.enabled = true;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_TextHeader        = this.GetComponentInChildren<Text>("TextHeader", true);
            m_TextDescription   = this.GetComponentInChildren<Text>("TextDescription", true);
            m_ButtonBuy         = this.GetComponentInChildren<Button>("ButtonBuy", true);

            m_TextBuy           = m_ButtonBuy.GetComponentInChildren<Text>("TextPrice", true);
            // Reading Settings here runs the first lookup, so m_ItemID must be set before
            // initialization.
            m_TextHeader.text   = LocalizationManager.GetText(Settings.NameID);
            m_TextDescription.text = LocalizationManager.GetText(Settings.DescriptionID);

            m_ButtonBuy.onClick.AddListener(OnButtonBuyClicked);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            if (m_ButtonBuy != null)
            {
                m_ButtonBuy.onClick.RemoveAllListeners();
            }
            BuyClick = null;
        }

        private void OnButtonBuyClicked()
        {
            // Passes this item to the owner so it can tell which product was chosen.
            BuyClick.SafeInvoke(this);
        }


        private IAPItemSettings GetSettings()
        {
            // The lookup runs once and later reads reuse the cached settings. If the lookup
            // returns null, it is tried again on the next read.
            if (m_Settings != null)
                return m_Settings;

            m_Settings = SettingsManager.GetSettings<IAPItemSettings>(m_ItemID);
            return m_Settings;
        }
    }
}
