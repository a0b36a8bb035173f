/*
 * HUD drop button: a click, or the O key polled each update, sends a drop-item request message
 * with this control as sender.
 */
namespace Game.GUI
{
	using UnityEngine;

	public class HUDDropControl : HUDButtonControl
	{
		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();

			Messages.Send(MessageID.HUD.DropItemRequest, this);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (Input.GetKeyDown(KeyCode.O))
			{
				OnButtonClicked();
			}
		}
	}
}
