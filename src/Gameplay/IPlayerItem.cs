/*
 * Contract for player items with a transform and ID that can be taken, dropped, or spawned at a
 * spawn point.
 */
namespace Game.Gameplay
{
	using UnityEngine;

	public interface IPlayerItem
	{
		Transform Transform { get; }
		string ItemID { get; }
		bool UseSpawnSystem { get; }

		void Take(Player player);
		void Drop(Player player);

		void Spawn(ItemSpawnPoint spawnPoint);
	}
}
