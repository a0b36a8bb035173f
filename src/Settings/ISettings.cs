/*
 * Wish priority levels from very low to critical, and a settings contract exposing an ID, a
 * category, name and description IDs, an icon and an image.
 */
namespace Game.Settings
{
	using UnityEngine;

	public enum EWishPriority
	{
		VeryLow  = 0,
		Low      = 1,
		Normal   = 2,
		High     = 3,
		VeryHigh = 4,
		Critical = 5
	}

	public interface ISettings
	{
		string ID { get; }
		string Category { get; }
		int NameID { get; }
		int DescriptionID { get; }

		Sprite Icon { get; }
		Sprite Image { get; }
	}
}
