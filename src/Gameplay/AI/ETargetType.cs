/*
 * Kinds of AI target: none, another agent, an object or a position.
 */
namespace Game.Gameplay.AI
{
	using UnityEngine;

	public enum ETargetType
	{
		None        = 0,
		Agent		= 1,
		Object		= 2,
		Position	= 3,
	}
}
