/*
 * Scene contract with readiness, initialization and start, plus scene objects that are initialized
 * and started with a scene.
 */
namespace Game.Gameplay
{
	public interface IScene
	{
		bool IsReady { get; }

		void Initialize();
		void Start();
	}

	public interface ISceneObject
	{
		void Initialize(IScene scene);
		void Start(IScene scene);

		bool IsReadyForActivation { get; }
	}
}
