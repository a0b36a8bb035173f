/*
 * Shows one hint as an icon with a caption. OnInitialize caches the child Image named Icon and the
 * child Text named Text, and SetItem fills them from an IHintItem.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Gameplay;
using Game.Settings;
using Game.Localization;

namespace Game.GUI
{
    /// <summary>
    /// HUD hint item component displays icon and description.
    /// </summary>
    public class HUDHintItem : GUIBehaviour
    {
        private Image m_Image;
        private Text m_Text;

        public void SetItem(IHintItem item)
        {
            m_Image.sprite = item.Icon;
            // A non-empty Label is used as written; otherwise the caption is looked up in the
            // localization table by LabelID.
            m_Text.text = !item.Label.IsNullOrEmpty() ? item.Label : LocalizationManager.GetText(item.LabelID);
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Image          = this.GetComponentInChildren<Image>("Icon", true);
            m_Text           = this.GetComponentInChildren<Text>("Text", true);
        }
    }
}
