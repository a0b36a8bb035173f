/*
 * Contract for per-agent components, covering setup, teardown, the spawn and respawn callbacks,
 * and time-step updates.
 */
namespace Game.Gameplay
{
	public interface IAgentComponent
	{
		void Initialize(Agent agent);
		void Deinitialize(Agent agent);

		void Spawn(Agent agent);
		void Despawn(Agent agent);
		void Respawn(Agent agent);
		void Respawned(Agent agent);

		void Update(float deltaTime);
	}
}
