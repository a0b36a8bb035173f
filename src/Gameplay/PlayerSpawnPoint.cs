/*
 * Player spawn point tagged with the attempt number it serves.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class PlayerSpawnPoint : AgentSpawnPoint
	{
		[SerializeField]
		private int m_Attempt;

		public int Attempt
		{
			get { return m_Attempt;  }
		}
	}
}
