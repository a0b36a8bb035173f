namespace Game.GUI
{
	using UnityEngine.UI;

	/// <summary>
	/// Shows its child image "ImageAlert" while a guard pursues the player.
	/// </summary>
	public class HUDAlertControl : HUDControl
	{
		private Image m_ImageAlert;

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ImageAlert = this.GetComponentInChildren<Image>("ImageAlert", true);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			m_ImageAlert.gameObject.SetActive(Frontend.GameplayDirector.IsPursuit);
		}
	}
}
