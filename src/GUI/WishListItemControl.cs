/*
 * Represents one wish-list grid cell. Initialize caches its Button, toggle, RectTransform, icon
 * image and check box, and it must run before Settings or IsFinished is set. Setting Settings
 * swaps in the item's icon, and IsFinished shows or hides the check box and sets the toggle to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Settings;

namespace Game.GUI
{
    /// <summary>
    /// WishList item component
    /// </summary>
    public class WishListItemControl : MonoBehaviour
    {
        private Image m_ItemImage;
        private ItemSettings m_Settings;
        private Button m_Button;
        private bool m_IsFinished;
        private Image m_CheckBox;
        SimpleToggleItem m_Toggle;

        public ItemSettings Settings { get { return m_Settings; } set { SetSettings(value); } }
        /// <summary>
        /// HUDWishListControl uses this transform to move a finished cell to the end of the grid.
        /// </summary>
        public RectTransform RectTransform { get; private set; }
        
        public bool IsFinished { get { return m_IsFinished; } set { SetIsFinished(value); } }


        public void Initialize()
        {
            m_Button        = GetComponent<Button>();
            m_Toggle        = GetComponentInChildren<SimpleToggleItem>(true);
            RectTransform   = GetComponent<RectTransform>();

            m_ItemImage     = this.GetComponentInChildren<Image>("Image", true);
            m_CheckBox      = this.GetComponentInChildren<Image>("ImageCheckBox", true);
        }

        public void Select()
        {
            m_Button.Select();
            m_Button.OnSelect(null);
        }

        private void SetSettings(ItemSettings settings)
        {
            m_Settings = settings;
            // Without an icon, the template's sprite stays.
            m_ItemImage.sprite = (m_Settings.Icon != null) ? m_Settings.Icon : m_ItemImage.sprite;
        }

        private void SetIsFinished(bool isFinished)
        {
            m_IsFinished = isFinished;
            // The check box visibility and the toggle state both follow the same flag, so the two
            // never disagree after a set.
            m_CheckBox.gameObject.SetActive(isFinished);

            m_Toggle.IsOn = isFinished;
        }

    }
}
