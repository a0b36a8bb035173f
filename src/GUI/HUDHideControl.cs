/*
 * HUD button for entering and leaving a hiding place. Show(IHidingPlace) remembers the place, a
 * click or the H key toggles the player into or out of it, and two icons show which action is
 * current. Hiding the control forgets the place, so later clicks do nothing until it is shown
 * again.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDHideControl : HUDButtonControl
	{
		private Image m_ImageHide;
		private Image m_ImageUnhide;
		private IHidingPlace m_HidingPlace;

		public void Show(IHidingPlace hidingPlace)
		{
			Show();
			m_HidingPlace = hidingPlace;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ImageHide     = this.GetComponentInChildren<Image>("ImageHide", true);
			m_ImageUnhide   = this.GetComponentInChildren<Image>("ImageUnhide", true);

			ShowImage(false);
		}

		protected override void OnButtonClicked()
		{
			// Without a remembered place or its player there is nothing to toggle, so the click is
			// ignored.
			if (m_HidingPlace == null)
			{
				return;
			}

			Player player = m_HidingPlace.Player;

			if (player == null)
			{
				return;
			}

			if (!player.IsHidden)
			{
				player.UseHidingPlace(m_HidingPlace);
			}
			else
			{
				player.LeaveHidingPlace(m_HidingPlace);
			}

			// Reads IsHidden after the call so the unhide icon appears only if the player actually
			// entered.
			ShowImage(player.IsHidden);
		}

		protected override void OnShow()
		{
			base.OnShow();

			ShowImage(false);
		}

		protected override void OnHide()
		{
			base.OnHide();

			m_HidingPlace = null;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (Input.GetKeyDown(KeyCode.H))
			{
				OnButtonClicked();
			}
		}

		private void ShowImage(bool isHiden)
		{
			m_ImageHide.gameObject.SetActive(!isHiden);
			m_ImageUnhide.gameObject.SetActive(isHiden);
		}
	}
}
