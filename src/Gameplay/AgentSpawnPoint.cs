/*
 * Abstract base for spawn points that place an agent, named by an ID drawn from AgentSettings.
 */
using UnityEngine;

using Game;
using Game.Attributes;
using Game.Settings;


namespace Game.Gameplay
{
	public abstract class AgentSpawnPoint : SpawnPoint
	{
		[SettingsID(typeof(AgentSettings))]
		[SerializeField]
		private string m_AgentID;

		//- properties -------------------------------------------

		public string AgentID
		{
			get { return m_AgentID; }
		}
	}
}
