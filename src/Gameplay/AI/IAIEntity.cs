/*
 * Contract exposing an AI entity's config, sensors, owning agent, facts, targets and timed alert
 * setting.
 */
namespace Game.Gameplay.AI
{
	public interface IAIEntity
	{
		AIConfig AIConfig { get; }
		ComponentSensors Sensors { get; }
		Agent Owner { get; }

		FactsManager Facts { get; }
		TargetsManager Targets { get; }

		void SetAlert(float duration);
	}
}
