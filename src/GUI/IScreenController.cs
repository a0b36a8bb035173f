/*
 * Contract for GUI screen controllers: set up with the frontend, then deinitialized.
 */
namespace Game.GUI
{
	internal interface IScreenController
	{
		void Initialize(Frontend frontend);
		void Deinitialize();
	}
}
