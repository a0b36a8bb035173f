using UnityEngine;
using UnityEngine.UI;

using Game;
using Game.Localization;

/// <summary>
/// Text component with localization
/// </summary>
public class LocalizedText : Text
{
    [SerializeField]
    int m_TextID;
   
    string m_DisplayText;

    /// <summary>
    /// this text that is displayed by unity
    /// </summary>
    public override string text
    {
        get { return GetDisplayText(); }
        set { SetText(value); }
    }

    /// <summary>
    /// gets text that is displayed
    /// </summary>
    string GetDisplayText()
    {
        if (m_DisplayText != null)
            return m_DisplayText;

        // The resolved text is cached until SetText clears it. A non-zero m_TextID takes priority
        // over the serialized m_Text.
        m_DisplayText = m_TextID != 0 
            ? LocalizationManager.GetText(m_TextID) 
            : m_Text ?? string.Empty;

        // A literal backslash-n in the source text becomes a real line break.
        if (m_DisplayText != null)
            m_DisplayText = m_DisplayText.Replace("\\n", "\n");

        return m_DisplayText;
    }

    /// <summary>
    /// sets what is displayed
    /// </summary>
    void SetText(string text)
    {
        // If the text is unchanged and no ID is set, it skips clearing the cache. Any assignment
        // clears the ID, so the literal text wins from then on.
        if (m_TextID == 0 && m_Text == text)
            return;

        m_Text = text ?? string.Empty;
        m_TextID = 0;
        SetTextDirty();
    }

    void SetTextDirty()
    {
        m_DisplayText = null;
        SetVerticesDirty();
        SetLayoutDirty();
    }
}
