/*
 * HUD crouch button: a click or the "Crouch" input button toggles the player's crouch and swaps
 * between two icons.
 */
namespace Game.GUI
{
	using Game.Gameplay;
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDCrouchControl : HUDButtonControl
	{
		private Image m_ImageCrouch;
		private Image m_ImageStand;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ImageCrouch   = this.GetComponentInChildren<Image>("ImageCrouch", true);
			m_ImageStand    = this.GetComponentInChildren<Image>("ImageStand", true);
		}

		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();

			Player player = this.Frontend.GameplayDirector.Player;

			player.Crouch();

			// Reads IsCrouching after Crouch() so the icon matches the resulting state, not the
			// one before the press.
			ShowIcon(player.IsCrouching);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (Input.GetButtonDown("Crouch"))
			{
				OnButtonClicked();
			}
		}

		/// <summary>
		/// Shows the crouch icon while standing and the stand icon while crouching, so the icon
		/// names the action the next press performs.
		/// </summary>
		private void ShowIcon(bool isCrouching)
		{
			m_ImageCrouch.gameObject.SetActive(!isCrouching);
			m_ImageStand.gameObject.SetActive(isCrouching);
		}
	}
}
