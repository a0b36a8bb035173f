/*
 * Contract for objects with a world position that an agent can inspect.
 */
namespace Game.Gameplay
{
	using UnityEngine;

	public interface IAttractiveObject
	{
		Vector3 Position { get; }
		void Inspect(Agent agent);
	}
}
