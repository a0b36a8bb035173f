using UnityEngine;
using UnityEngine.UI;
using Game.Settings;

namespace Game.GUI
{
    public class FadingTextView : FadingView
    {
        // time before panel auto closes(reasonable default)
        [SerializeField]
        float m_AutoCloseAfter = 5f;

        [SerializeField]
        AudioClip m_OpenSound;

        // time at which panel if auto closing
        float m_CloseTime;

        // text placeholder
        Text m_Text;

        protected virtual string GetText()
        {
            return m_Text.text;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Text = base.GetComponentInChildren<Text>(true);
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            // With m_AutoCloseAfter at zero or less, m_CloseTime is never set here. OnUpdate then
            // never auto-closes the view.
            if (m_AutoCloseAfter > 0)
                m_CloseTime = Time.timeSinceLevelLoad + m_AutoCloseAfter;

            m_Text.text = GetText();

            AudioPlayOneShot(m_OpenSound);
        }

        /// <summary>
        /// Runs in this order: refresh the text, skip if already fading out, then close once the
        /// deadline has passed. Close(true) is called only once, because fading out stops the later
        /// checks.
        /// </summary>
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // continosuly update views text from model
            m_Text.text = GetText();

            // no further action if is fading out
            if (IsFadeOutClosing)
                return;

            // dont close if no timeout set
            if (m_CloseTime <= 0)
                return;

            // dont close if not timed out
            if (m_CloseTime > Time.timeSinceLevelLoad)
                return;

            // time to close the view 
            Close(true);
        }

        /// <summary>
        /// The text alpha follows the view's fade, so the text fades together with the panel.
        /// </summary>
        protected override void OnAlphaChanged(float alpha)
        {
            base.OnAlphaChanged(alpha);

            var color = m_Text.color;
            color.a = alpha;
            m_Text.color = color;
        }
    }
}
