/*
 * Contract for a hiding place that a player can use and leave.
 */
namespace Game.Gameplay
{
	public interface IHidingPlace
	{
		Player Player { get; }

		void Use();
		void Leave();
	}
}
