namespace Game.GUI
{
	/// <summary>
	/// Base of the HUD controls that InGameScreen shows and hides.
	/// </summary>
	public abstract class HUDControl : GUIBehaviour
	{
	}
}
