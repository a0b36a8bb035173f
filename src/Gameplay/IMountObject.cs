/*
 * Contract for a mountable object reporting whether the player is currently inside.
 */
namespace Game.Gameplay
{
	public interface IMountObject
	{
		bool IsPlayerInside { get; }
	}
}
