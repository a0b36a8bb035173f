/*
 * Fades a view in over m_FadeDuration seconds after it opens and, after Close(true), fades it out
 * and closes it at zero alpha; OnUpdate steps the alpha each frame through SetAlpha.
 */
using UnityEngine;

namespace Game.GUI
{
    /// <summary>
    /// Fades in when opened; Close(true) fades out before closing. The alpha goes to the CanvasGroup
    /// when there is one, and always to OnAlphaChanged.
    /// </summary>
    public abstract class FadingView : View
    {
        [SerializeField]
        float m_FadeDuration = 0.5f;

        CanvasGroup m_CanvasGroup;
        float m_Alpha;

        protected bool IsFadeOutClosing { get; private set; }

        /// <summary>
        /// Close(true) only sets the flag; OnUpdate closes the view once alpha reaches zero.
        /// </summary>
        protected void Close(bool fadeOut)
        {
            if (fadeOut)
                IsFadeOutClosing = true;
            else
                Close();
        }

        protected void AudioPlayOneShot(AudioClip clip)
        {
            Frontend.AudioSource.PlayOneShot(clip);
        }

        protected virtual void OnAlphaChanged(float alpha)
        {
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_CanvasGroup = GetComponent<CanvasGroup>();
        }

        protected override void OnOpen()
        {
            base.OnOpen();

            IsFadeOutClosing = false;
            // Clearing the flag cancels a fade-out left unfinished, and zero alpha makes each open
            // fade in from transparent.
            SetAlpha(0);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Example: duration 0.5 and deltaTime 0.02 give a step of 0.04, so about 25 frames; a
            // duration of zero or less jumps in one frame.
            float step = m_FadeDuration > 0 ? Time.deltaTime / m_FadeDuration : 1;

            if (IsFadeOutClosing)
            {
                SetAlpha(m_Alpha - step);
                if (m_Alpha <= 0)
                    Close();
            }
            else if (m_Alpha < 1)
            {
                SetAlpha(m_Alpha + step);
            }
        }

        void SetAlpha(float alpha)
        {
            // Clamping keeps alpha within 0 to 1, so the fade-out reaches exactly zero.
            m_Alpha = Mathf.Clamp01(alpha);

            if (m_CanvasGroup != null)
                m_CanvasGroup.alpha = m_Alpha;

            OnAlphaChanged(m_Alpha);
        }
    }
}
