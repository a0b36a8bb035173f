/*
 * Assigns emote points to enemies and builds emote groups. At initialization it caches every
 * EmotePoint among the director's waypoints. Then, every scan interval, it shuffles that cache and
 * gives each ready enemy the closest point that is free and valid for that enemy. Assigning a
 * point registers its owner, so a point taken earlier in a scan is skipped for enemies checked
 * later in the same scan. ComponentEmotes.Activate calls TryCreateGroupOfNeighbours to link agents
 * whose points are close together.
 */
namespace Game.Gameplay {
	using System.Collections.Generic;
	using UnityEngine;

	public class EmotesManager : GameplayManager {

		[SerializeField]
		private float m_ScanInterval = 1.0f;

		[SerializeField]
		private float m_NeighborDistance = 3.0f;

		private float m_ScanTime;

		private List<EmotePoint> m_EmotePoints = new List<EmotePoint>(32);

		/// <summary>
		/// Adds the owners of other occupied emote points whose owner stands within
		/// m_NeighborDistance of the given point's owner. For example, with the default of 3,
		/// owners at 2 m and 4 m away give a list holding only the 2 m owner. Each agent in the
		/// list then builds its own group from the list.
		/// </summary>
		public void TryCreateGroupOfNeighbours(EmotePoint point, List<Agent> neighbours) {
			foreach (var waypoint in GameplayDirector.Waypoints) {
				var emotePoint = waypoint as EmotePoint;
				if (emotePoint == null) {
					continue;
				}

				// The caller's own point is skipped, so its owner is not added to the list.
				if (emotePoint == point) {
					continue;
				}

				var owner = emotePoint.Owner;
				if (owner == null) {
					continue;
				}

				if (point == null || point.Owner == null) {
					continue;
				}

				float distance = Vector3.Distance(owner.Position, point.Owner.Position);
				if (distance > m_NeighborDistance) {
					continue;
				}

				neighbours.Add(emotePoint.Owner);
			}

			foreach (var neighbour in neighbours) {
				if (neighbour == point.Owner) {
					continue;
				}
				neighbour.Emotes.CreateGroup(neighbours);
			}
		}

		protected override void OnInitialize(GameplayDirector director) {
			base.OnInitialize(director);

			foreach (var waypoint in GameplayDirector.Waypoints) {
				var emotePoint = waypoint as EmotePoint;
				if (emotePoint == null) {
					continue;
				}
				m_EmotePoints.Add(emotePoint);
			}

			m_ScanTime = m_ScanInterval;
		}

		protected override void OnUpdate() {
			base.OnUpdate();
			// No scanning happens before OnInitialize has run.
			if (!IsInitialized) {
				return;
			}

			UpdateScan();
		}

		private void UpdateScan() {
			m_ScanTime -= Time.deltaTime;
			if (m_ScanTime > 0.0f) {
				return;
			}
			m_ScanTime = m_ScanInterval;

			// shuffle points to make scan order different
			// this is important when an agent should take
			// an entry, which was just taken by someone else
			m_EmotePoints.Shuffle();

			// scan all enemies on their emote support
			var enemies = GameplayDirector.Enemies;
			for (int i = 0; i < enemies.SafeCount(); i++) {
				var enemy = enemies[i];
				var emotes = enemy.Emotes;

				if (!emotes.IsReady) {
					continue;
				}

				var point = GetClosestPoint(enemy);
				if (point == null) {
					continue;
				}
				
				emotes.EmotePoint = point;
			}
		}

		/// <summary>
		/// Picks the nearest point that is ready and valid for the agent, or returns null. A point
		/// is taken only when its distance is strictly smaller than the current best, so on equal
		/// distances the earlier point in the shuffled order wins.
		/// </summary>
		private EmotePoint GetClosestPoint(Agent agent) {
			float closestDistance = float.MaxValue;
			int closestIndex = -1;

			for (int i = 0; i < m_EmotePoints.Count; i++) {
				var point = m_EmotePoints[i];
				if (!point.IsReady) {
					continue;
				}

				// The distance test runs before the agent's own validity check, so farther points
				// never reach that check.
				float distance = Vector3.Distance(point.Position, agent.Position);
				if (distance >= closestDistance) {
					continue;
				}

				if (!agent.Emotes.IsValid(point)) {
					continue;
				}

				closestDistance = distance;
				closestIndex = i;
			}

			return closestIndex < 0 ? null : m_EmotePoints[closestIndex];
		}
	}
}
