/*
 * NPC spawn point carrying a list of AI script commands for its NPC.
 */
using Game.Gameplay.AI;

namespace Game.Gameplay
{
	public class NPCSpawnPoint : AgentSpawnPoint
	{
		[UnityEngine.SerializeField]
		private AIScriptDataList m_ScriptData;

		public AIScriptCommandData[] Commands
		{
			// Reading Commands with no script data list assigned throws.
			get { return m_ScriptData.Data; }
		}
	}
}
