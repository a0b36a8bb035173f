namespace Game.GUI
{
	/// <summary>
	/// Attack button; InGameScreen only looks it up.
	/// </summary>
	public class HUDAttackControl : HUDButtonControl
	{
	}
}
