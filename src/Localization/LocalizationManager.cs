using System.Collections.Generic;
using UnityEngine;

namespace Game.Localization
{
    /// <summary>
    /// Texts by ID from the language table Resources/Languages/&lt;Language&gt;.txt, one
    /// "id&lt;TAB&gt;text" a line. An unknown ID answers "#id".
    /// </summary>
    public static class LocalizationManager
    {
        private const string PATH = "Languages/";

        private static readonly Dictionary<int, string> m_Texts = new Dictionary<int, string>(256);

        /// <summary>
        /// Loads the table of the system language, or the English one when there is none.
        /// </summary>
        public static void LoadSystemLanguage()
        {
            TextAsset table = Resources.Load<TextAsset>(PATH + Application.systemLanguage);
            if (table == null)
                table = Resources.Load<TextAsset>(PATH + SystemLanguage.English);

            m_Texts.Clear();
            foreach (string line in table.text.Split('\n'))
            {
                int tab = line.IndexOf('\t');
                int id;
                if (tab > 0 && int.TryParse(line.Substring(0, tab), out id))
                    m_Texts[id] = line.Substring(tab + 1).TrimEnd('\r');
            }
        }

        public static string GetText(int textID)
        {
            string text;
            return m_Texts.TryGetValue(textID, out text) ? text : "#" + textID;
        }
    }
}
