/*
 * Declares the item-creation delegate and the ad-result and control-type enums shared across the
 * Game namespace.
 */
namespace Game
{
	public delegate ICacheableObject CreateItemDelegate(string id);

	public enum EAdResult
	{
		None,
		Completed,
		Canceled,
		Failed
	}

	public enum EControlType
	{
		KeyboardMouse,
		Touch
	}
}
