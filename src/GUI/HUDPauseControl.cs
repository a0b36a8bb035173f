/*
 * HUD pause button that sends a pause-menu request message, with this control as sender, on click.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class HUDPauseControl : HUDButtonControl
	{
		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();

			Messages.Send(MessageID.HUD.PauseMenuRequest, this);
		}
	}
}
