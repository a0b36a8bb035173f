/*
 * Represents one inventory grid cell. Initialize finds its icon, its name text and its Button, and
 * wires the button click to the Clicked event, which passes this cell to its subscribers.
 * Initialize must run before Settings is assigned, since SetSettings writes to what it finds.
 * OnDestroy drops both the button listeners and any Clicked subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Settings;

namespace Game.GUI
{

    /// <summary>
    /// Inventory item ui component.
    /// </summary>
    public class InventoryItemControl : MonoBehaviour
    {
        private Image m_ItemImage;
        private Text m_TextName;
        private ItemSettings m_Settings;
        private Button m_Button;

        public ItemSettings Settings { get { return m_Settings; } set { SetSettings(value); } }

        public event Action<InventoryItemControl> Clicked
        {
            add     { m_Clicked += value; }
            remove  { m_Clicked -= value; }
        }
        private event Action<InventoryItemControl> m_Clicked;

        public void Initialize()
        {
            m_ItemImage     = this.GetComponentInChildren<Image>("Image", true);
            m_TextName      = this.GetComponentInChildren<Text>("TextName", true);
            m_Button        = GetComponent<Button>();

            m_Button.onClick.AddListener(OnButtonClicked);
        }


        void OnDestroy()
        {
            if(m_Button != null)
            {
                m_Button.onClick.RemoveAllListeners();
            }
            m_Clicked = null;
        }

        public void Select()
        {
            m_Button.Select();
            // Select moves event-system focus to the button, and OnSelect(null) also calls the
            // button's selection handler directly.
            m_Button.OnSelect(null);
        }

        private void OnButtonClicked()
        {
            m_Clicked.SafeInvoke(this);
        }

        private void SetSettings(ItemSettings settings)
        {
            m_Settings = settings;
            // An item without an icon keeps whatever sprite the template carried.
            m_ItemImage.sprite = (m_Settings.Icon != null) ? m_Settings.Icon : m_ItemImage.sprite;
            m_TextName.text = Localization.LocalizationManager.GetText(m_Settings.NameID);
        }
    }
}
