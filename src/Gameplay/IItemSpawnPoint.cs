/*
 * Contract for item spawn points: allowed item IDs, position, forced spawning, rotation flags,
 * objects to activate or deactivate, and effect data.
 */
namespace Game.Gameplay
{
	using UnityEngine;

	public interface IItemSpawnPoint
	{
		string[] AllowedItems { get; }
		Vector3 Position { get; }
		bool ForceSpawn { get; }
		bool IgnoreForwardRotation { get; }
		bool SyncRotation { get; }
		GameObject[] ToDeactivate { get; }
		GameObject[] ToActivate { get; }
		
		GameplayEffectData EffectData { get; }
	}
}
