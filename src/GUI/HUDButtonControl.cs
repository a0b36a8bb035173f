namespace Game.GUI
{
	using UnityEngine.UI;

	/// <summary>
	/// HUD control with a Button on its object or a child; a click calls OnButtonClicked.
	/// </summary>
	public abstract class HUDButtonControl : HUDControl
	{
		protected Button m_Button;

		protected virtual void OnButtonClicked()
		{
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_Button = GetComponentInChildren<Button>(true);
			m_Button.onClick.AddListener(OnButtonClicked);
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();

			if (m_Button != null)
				m_Button.onClick.RemoveAllListeners();
		}
	}
}
