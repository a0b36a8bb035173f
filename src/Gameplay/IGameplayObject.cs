/*
 * Contract for objects bound to a gameplay director, with an initialized flag and reset.
 */
namespace Game.Gameplay
{
	public interface IGameplayObject
	{
		bool IsInitialized { get; }
		GameplayDirector GameplayDirector { get; }

		void Initialize(GameplayDirector director);
		void Deinitialize();
		void Reset();
	}
}
