/*
 * Contract for hint entries exposing an icon sprite, a label ID and label text.
 */
namespace Game.Gameplay
{
	using UnityEngine;

	public interface IHintItem
	{
		Sprite Icon { get; }
		int LabelID { get; }
		string Label { get; }
	}
}
