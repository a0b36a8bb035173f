/*
 * Kinds of AI facts; None is 3, so a default value reads as TargetVisual.
 */
namespace Game.Gameplay.AI
{
	using UnityEngine;

	public enum EFactType
	{
		TargetVisual = 0,
		TargetObject = 1,
		TargetLost = 2,
		None = 3
	}
}
