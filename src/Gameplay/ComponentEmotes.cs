/*
 * Per-agent emote behaviour. EmotesManager hands a ready agent an EmotePoint through the
 * EmotePoint setter, which registers the agent as the point's owner. Activate then fills the HUD
 * icon cycle, starts the duration and reactivation timers, and asks the manager to group nearby
 * emoting agents, each of which gets the same timers through CreateGroup. OnUpdate counts the
 * timers down and, once per second, removes the chat icons when no grouped neighbour still holds a
 * point. Deactivate releases the point, which restarts that point's own reuse timer.
 */
namespace Game.Gameplay {
	using System.Collections.Generic;
	using Settings;
	using UnityEngine;

	public class ComponentEmotes : AgentComponent {

		/// <summary>
		/// Seconds between neighbour checks in UpdateNeighbours.
		/// </summary>
		private const float NEIGHBOUR_CHECK_INTERVAL = 1.0f;

		private readonly List<EmotePoint> m_Used = new List<EmotePoint>(8);
		private readonly List<Sprite> m_Icons = new List<Sprite>(8);
		private readonly List<Agent> m_Neighbours = new List<Agent>(4);

		private EmoteHUDControl m_HUDControl;
		
		private EmotePoint m_EmotePoint;

		/// <summary>
		/// Starts at zero, so the first update runs a neighbour check at once and then waits a full
		/// interval.
		/// </summary>
		private float m_NeighbourCheckTime;

		public float ReactivationTime { get; private set; }
		public float Duration { get; private set; }

		/// <summary>
		/// An agent can take a new point only when it holds none and its reactivation delay has run
		/// out.
		/// </summary>
		public bool IsReady { get { return EmotePoint == null && ReactivationTime <= 0.0f; } }
		public EmotePoint EmotePoint {
			get { return m_EmotePoint; }
			set { SetEmotePoint(value); }
		}

		public void Activate() {
			if (EmotePoint == null) {
				return;
			}

			// Settings are looked up by the point's emote ID; the first icon shown is always the
			// emote's own icon.
			var settings = SettingsManager.GetSettings<EmoteSettings>(EmotePoint.Data.EmoteID);

			m_Icons.Clear();
			m_Icons.AddRangeNotNull(EmotePoint.Data.Icons);
			m_Icons.AddRangeNotNull(Owner.Settings.ChatIcons);
			// Point icons and chat icons are mixed in random order, and then the emote icon is
			// inserted in front of them. For example, with two point icons and one chat icon, the
			// HUD gets four icons: the emote icon followed by the three others in shuffled order.
			m_Icons.Shuffle();
			m_Icons.Insert(0, settings.Icon);

			m_HUDControl.Show(m_Icons, EmotePoint.Data.IconSwitchInterval);

			SetTimers();

			// tries to create group of neighbour entries
			m_Neighbours.Clear();
			// The manager fills m_Neighbours with the owners of other occupied points within its
			// neighbour distance, and calls CreateGroup on each of them.
			Owner.GameplayDirector.EmotesManager.TryCreateGroupOfNeighbours(EmotePoint, m_Neighbours);
		}

		/// <summary>
		/// Copies the group list without this agent and restarts this agent's timers from its own
		/// current point, so grouped agents emote together.
		/// </summary>
		public void CreateGroup(List<Agent> neighbours) {
			m_Neighbours.Clear();
			foreach (var neighbour in neighbours) {
				if (neighbour == Owner) {
					continue;
				}
				m_Neighbours.Add(neighbour);
			}
			SetTimers();
		}

		public void Deactivate() {
			EmotePoint = null;
			m_HUDControl.Hide();
			m_Icons.Clear();
			m_Neighbours.Clear();
		}

		/// <summary>
		/// A point is rejected while this agent already holds one, or when the point is in m_Used.
		/// </summary>
		public bool IsValid(EmotePoint point) {
			return EmotePoint == null && !m_Used.Contains(point);
		}

		public void ShowEmote(string emoteID) {
			var settings = SettingsManager.GetSettings<EmoteSettings>(emoteID);
			if (settings == null) {
				return;
			}
			m_HUDControl.Show(settings.Icon);
			PlayEmoteSound(settings);
		}

		public void HideEmote() {
			SetProgress(0.0f);
			m_HUDControl.Hide();
		}

		public void SetProgress(float progress) {
			m_HUDControl.SetProgress(progress);
		}

		/// <summary>
		/// The agent starts with a random reuse delay, so it cannot take any point until that delay
		/// has counted down.
		/// </summary>
		protected override void OnInitialize(Agent agent) {
			base.OnInitialize(agent);

			m_HUDControl = GetComponentInChildren<EmoteHUDControl>(true);
			m_HUDControl.Initialize();

			ReactivationTime = Owner.Settings.EmoteReuseTime.GetRandomValue();
		}

		protected override void OnSpawn(Agent agent) {
			base.OnSpawn(agent);

			m_HUDControl.Hide();
		}

		protected override void OnRespawned(Agent agent) {
			base.OnRespawned(agent);

			m_HUDControl.Hide();
		}

		protected override void OnUpdate(float deltaTime) {
			base.OnUpdate(deltaTime);

			// Both timers count down only while positive, so they stop at or just below zero; for
			// example, 0.1 minus a 0.3 s frame gives -0.2, which IsReady still treats as expired.
			if (Duration > 0.0f) {
				Duration -= deltaTime;
			}

			if (ReactivationTime > 0.0f) {
				ReactivationTime -= deltaTime;
			}

			UpdateNeighbours(deltaTime);
		}

		/// <summary>
		/// A non-null point registers this agent as its owner. Null unregisters the current point,
		/// which rolls a new reuse time on it. Assigning null when no point is held does nothing.
		/// </summary>
		private void SetEmotePoint(EmotePoint emotePoint) {
			if (emotePoint != null) {
				m_EmotePoint = emotePoint;
				m_EmotePoint.Register(Owner);
			} else if (m_EmotePoint != null) {
				m_EmotePoint.Unregister();
				m_EmotePoint = null;
			}
		}

		private void SetTimers() {
			Duration = EmotePoint.Data.Duration.GetRandomValue();
			// Reactivation covers the emote itself plus a reuse delay. For example, a duration of
			// 3 s and a reuse value of 10 s give 13 s before IsReady can be true again.
			ReactivationTime = Duration + Owner.Settings.EmoteReuseTime.GetRandomValue();
		}

		private void UpdateNeighbours(float deltaTime) {
			m_NeighbourCheckTime -= deltaTime;
			if (m_NeighbourCheckTime > 0.0f) {
				return;
			}
			m_NeighbourCheckTime = NEIGHBOUR_CHECK_INTERVAL;

			// Nothing to update for agents that are not in a group.
			if (m_Neighbours.IsEmpty()) {
				return;
			}

			var icons = Owner.Settings.ChatIcons;
			if (icons.IsEmpty()) {
				return;
			}

			bool hasEmotePoint = false;
			for (int i = 0; i < m_Neighbours.Count; i++) {
				var neighbour = m_Neighbours[i];
				if (neighbour.Emotes.EmotePoint != null) {
					hasEmotePoint = true;
					break;
				}
			}

			// The chat icons are removed only after every neighbour has given up its point.
			if (!hasEmotePoint) {
				m_HUDControl.RemoveIcons(Owner.Settings.ChatIcons);
			}
		}

		private void PlayEmoteSound(EmoteSettings settings) {
			if (Owner.AudioEmotes == null) {
				return;
			}

			Owner.Speaker.Speak(settings.Sounds.Clips.GetRandomElement(), true);
		}
	}
}
