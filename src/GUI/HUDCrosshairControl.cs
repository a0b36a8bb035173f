/*
 * Drives the HUD crosshair, which has a basic image and an interaction image that are switched on
 * and off independently. Either toggle first shows the whole control when it is not active and
 * enabled. Initialization starts with the basic image on and the interaction image off.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDCrosshairControl : HUDControl
	{
		private Image m_Basic;
		private Image m_Interaction;

		public void ShowInteraction(bool show)
		{
			if (!isActiveAndEnabled)
			{
				Show();
			}

			m_Interaction.gameObject.SetActive(show);
		}

		public void ShowBasic(bool show)
		{
			if (!isActiveAndEnabled)
			{
				Show();
			}

			m_Basic.gameObject.SetActive(show);
		}

		/*==================================================================================================================*/

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Basic         = this.GetComponentInChildren<Image>("ImageBasic", true);
			m_Interaction   = this.GetComponentInChildren<Image>("ImageInteraction", true);

			m_Basic.gameObject.SetActive(true);
			m_Interaction.gameObject.SetActive(false);
		}
	}
}
