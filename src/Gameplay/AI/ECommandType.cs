/*
 * Kinds of AI commands with explicit integer values; no member uses the value 2.
 */
namespace Game.Gameplay.AI
{
	public enum ECommandType
	{
		Idle           = 0,
		GoTo           = 1,

		RotateTo       = 3,
		Interact       = 4,

		Wait           = 5,
		ActivateObject = 6,
		DeactivateObject = 7,

		Dead           = 8,
		Despawn        = 9,
	} // ECommandType
}
