/*
 * Trap escape prompt. Pressing and holding on it counts down the trap's disarm time and fills a
 * progress image, and releasing lets the time climb back. Reaching zero despawns the trap and
 * hides the prompt, which also hides itself once the trap is missing or inactive.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.EventSystems;
	using UnityEngine.UI;

	public class HUDTrapEscapeControl : GUIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private Trap m_Trap;
		private Image m_Progress;
		private bool m_IsPressed;
		/// <summary>
		/// float.MinValue marks that no disarm has started, and it is restored on hide.
		/// </summary>
		private float m_RemainingDisarmTime = float.MinValue;

		public void TrapTriggered(Trap trap)
		{
			Show();

			m_Trap = trap;
		}

		/*==================================================================================================================*/

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Progress = this.GetComponentInChildren<Image>("Progress", true);
		}

		protected override void OnShow()
		{
			base.OnShow();

			m_Progress.fillAmount = 0;
		}

		protected override void OnHide()
		{
			base.OnHide();

			m_RemainingDisarmTime = float.MinValue;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_Trap == null || !m_Trap.IsActive)
			{
				Hide();
				return;
			}

			if (m_RemainingDisarmTime < 0)
			{
				return;
			}

			float sign = m_IsPressed ? -1 : 1;

			// Time is clamped to the range 0 to DisarmDuration, and the fill is the fraction done.
			// For example, DisarmDuration 2 held for 0.5 s leaves 1.5 and gives a fill of 0.25.
			m_RemainingDisarmTime   = Mathf.Clamp(m_RemainingDisarmTime + (Time.deltaTime * sign), 0, m_Trap.DisarmDuration);
			m_Progress.fillAmount   = 1 - (m_RemainingDisarmTime / m_Trap.DisarmDuration);

			if (m_RemainingDisarmTime == 0)
			{
				m_Trap.Despawn();

				Hide();
			}
		}

		/*==================================================================================================================*/

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			m_IsPressed = true;

			// A press during a disarm already in progress keeps the remaining time instead of
			// restarting it.
			if (m_RemainingDisarmTime > 0)
			{
				return;
			}

			m_RemainingDisarmTime = m_Trap.DisarmDuration;
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			m_IsPressed = false;
		}
	}
}
