/*
 * Contract for security objects that can be deactivated for a given duration.
 */
namespace Game.Gameplay
{
	public interface ISecurityObject
	{
		void Deactivate(float duration);
	}
}
