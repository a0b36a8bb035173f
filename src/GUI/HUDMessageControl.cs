/*
 * Timed HUD text message that fades in, stays for a duration and fades out. Both Show overloads
 * reset the text, set an absolute end time and a fade-out start, then begin the fade-in. OnUpdate
 * starts the fade-out once and hides the control at the end time.
 */
namespace Game.GUI
{
	using Game.Localization;
	using Game.Settings;
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDMessageControl : GUIBehaviour
	{
		[SerializeField]
		private float m_TextFadeTime = 0.5f;

		private Text m_Text;
		private float m_DisplayTime;
		private float m_FadeOutTime;
		private bool m_isFadingOut;

		public void Show(MessageSettings message)
		{
			Show();

			if (message == null)
			{
				return;
			}

			ResetControl();
			gameObject.SetActive(true);

			// Times are absolute seconds since level load. For example, Delay 4 at 10 s ends at 14
			// s and, with the default fade time, starts fading at 13.5 s, so the fade completes at
			// the end time.
			m_DisplayTime = message.Delay + Time.timeSinceLevelLoad;
			m_FadeOutTime = m_DisplayTime - m_TextFadeTime;

			m_Text.text = LocalizationManager.GetText(message.TextID);

			m_Text.CrossFadeAlpha(1.0f, m_TextFadeTime, false);
		}

		public void Show(string message, float duration = 5.0f)
		{
			Show();

			if (message.IsNullOrEmpty())
			{
				return;
			}

			ResetControl();
			gameObject.SetActive(true);

			m_DisplayTime = duration + Time.timeSinceLevelLoad;
			m_FadeOutTime = m_DisplayTime - m_TextFadeTime;

			m_Text.text = message;

			m_Text.CrossFadeAlpha(1.0f, m_TextFadeTime, false);
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Text = GetComponentInChildren<Text>();

			SetActive(false);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			// While the end time is zero or below, no message has been scheduled.
			if (m_DisplayTime <= 0)
			{
				return;
			}

			if (!m_isFadingOut && m_FadeOutTime < Time.timeSinceLevelLoad)
			{
				m_Text.CrossFadeAlpha(0, m_TextFadeTime, false);
				m_isFadingOut = true;
			}

			if (m_DisplayTime > Time.timeSinceLevelLoad)
			{
				return;
			}

			Hide();
		}

		private void ResetControl()
		{
			m_Text.text     = string.Empty;
			m_isFadingOut   = false;

			// Drops alpha to 0 at once so the fade-in always starts from invisible.
			m_Text.CrossFadeAlpha(0, 0, false);
		}
	}
}
