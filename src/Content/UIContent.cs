using UnityEngine;
using UnityEngine.UI;

namespace Game.Content
{
    /// <summary>
    /// Makers of the plain GUI pieces the views and HUD controls are built of: panels, labels,
    /// texts, images and buttons, without art. Fixed labels are LocalizedTexts with their id in
    /// the language table (1000-1999).
    /// </summary>
    public static class UIContent
    {
        /// <summary>
        /// An empty GUI object with a RectTransform, for the containers the scripts look up by name.
        /// </summary>
        public static RectTransform Panel(string name, Transform parent)
        {
            return ContentUtils.Create<RectTransform>(name, parent);
        }

        /// <summary>
        /// A GUI object with component T (a view, a HUD control, an item).
        /// </summary>
        public static T Element<T>(string name, Transform parent, bool active = true) where T : Component
        {
            var element = ContentUtils.Create<T>(name, parent);
            element.gameObject.SetActive(active);
            return element;
        }

        /// <summary>
        /// A fixed label: the text of textID in the language table.
        /// </summary>
        public static LocalizedText Label(string name, Transform parent, int textID)
        {
            return ContentUtils.Create<LocalizedText>(name, parent).Set("m_TextID", textID);
        }

        /// <summary>
        /// A text the scripts write (numbers, names from the settings, times).
        /// </summary>
        public static Text Text(string name, Transform parent, string text = "")
        {
            var label = ContentUtils.Create<Text>(name, parent);
            label.text = text;
            return label;
        }

        public static Image Image(string name, Transform parent, bool active = true)
        {
            return Element<Image>(name, parent, active);
        }

        /// <summary>
        /// An image with a label inside, shown and hidden together (an icon that says what it means);
        /// "ImageHide" (or "IconExit") holds "TextHide" (or "TextExit").
        /// </summary>
        public static Image Image(string name, Transform parent, int labelID, bool active = true)
        {
            var image = Image(name, parent, active);
            Label("Text" + name.Substring(name.StartsWith("Image") ? 5 : 4), image.transform, labelID);
            return image;
        }

        /// <summary>
        /// A filled image (a progress bar), empty.
        /// </summary>
        public static Image Fill(string name, Transform parent)
        {
            var image = Image(name, parent);
            image.type = UnityEngine.UI.Image.Type.Filled;
            image.fillAmount = 0;
            return image;
        }

        /// <summary>
        /// A button: a Button with an Image and a child label.
        /// </summary>
        public static Button Button(string name, Transform parent, int labelID)
        {
            var button = Button(name, parent);
            Label("Label", button.transform, labelID);
            return button;
        }

        /// <summary>
        /// A button without a label, whose child images say what it does.
        /// </summary>
        public static Button Button(string name, Transform parent)
        {
            var button = ContentUtils.Create<Button>(name, parent);
            button.gameObject.AddComponent<Image>();
            return button;
        }
    }
}
