namespace Game.Gameplay
{
	/// <summary>
	/// Marks a taken item that is stored rather than held, so the HUD offers no drop for it.
	/// </summary>
	public interface IStorableItem
	{
	}
}
