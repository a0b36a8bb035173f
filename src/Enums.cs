/*
 * Shared enumerations for difficulty, movement mode and price tier, each with explicit integer
 * values.
 */
namespace Game
{
	public enum EDifficulty
	{
		Practice = 0,
		Easy     = 1,
		Normal   = 2,
		Hard     = 3,
		DEBUG    = 99,
	}

	public enum EMovementType
	{
		None    = 0,
		Walk    = 1,
		Run     = 2,
		Stealth = 3,
	}

	public enum EPriceType
	{
		Low    = 0,
		Normal = 1,
		High   = 2,
		Luxury = 3
	}
}
