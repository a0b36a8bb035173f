/*
 * Enemy spawn point that also carries the patrol waypoints and a random-patrol flag for its enemy.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public class EnemySpawnPoint : AgentSpawnPoint
	{
		[SerializeField]
		private bool m_IsRandomPatrol;

		[SerializeField]
		private PatrolWaypoint[] m_PatrolWaypoints;

		public bool IsRandomPatrol
		{
			get { return m_IsRandomPatrol; }
		}

		public PatrolWaypoint[] PatrolWaypoints
		{
			get { return m_PatrolWaypoints; }
		}
	}
}
