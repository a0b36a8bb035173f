/*
 * Waypoint where one agent at a time can play an emote. An agent's EmotePoint setter calls
 * Register to claim the point and Unregister to release it. Releasing the point also rolls a
 * random reuse time from the data, which OnUpdate counts down. The point is ready only while it is
 * unowned and the reuse time has expired. On start and on a gameplay reset the reuse time is
 * rolled again, so no point is free immediately.
 */
namespace Game.Gameplay {
	using UnityEngine;

	public class EmotePoint : Waypoint, IGameplayObject {

		[SerializeField]
		private EmoteData m_Data;

		private GameplayDirector m_Director;

		public EmoteData Data { get { return m_Data; } }
		public float ReuseTime { get; private set; }
		public Agent Owner { get; private set; }

		/// <summary>
		/// EmotesManager reads this to skip points that are occupied or cooling down.
		/// </summary>
		public bool IsReady { get { return GetIsReady(); } }

		public void Register(Agent owner) {
			Owner = owner;
		}

		public void Unregister() {
			Owner = null;
			SetReuseTime();
		}

		protected override void OnStart() {
			base.OnStart();

			SetReuseTime();
		}

		protected override void OnUpdate() {
			base.OnUpdate();

			if (ReuseTime > 0.0f) {
				ReuseTime -= Time.deltaTime;
			}
		}

		#region IGameplayObject

		bool IGameplayObject.IsInitialized { get { return m_Director != null; } }
		GameplayDirector IGameplayObject.GameplayDirector { get { return m_Director; } }

		void IGameplayObject.Initialize(GameplayDirector director) {
			m_Director = director;
		}

		void IGameplayObject.Deinitialize() { }

		/// <summary>
		/// A reset clears the owner directly, without going through Unregister.
		/// </summary>
		void IGameplayObject.Reset() {
			SetReuseTime();
			Owner = null;
		}

		#endregion

		private bool GetIsReady() {
			if (Owner != null) {
				return false;
			}
			return ReuseTime <= 0.0f;
		}

		private void SetReuseTime() {
			ReuseTime = Data.ReuseTime.GetRandomValue();
		}

		private void OnDrawGizmos() {
			DrawGizmos(Color.yellow, 0.25f);
		}

		private void OnDrawGizmosSelected() {
			// A selected point is drawn with a larger sphere, and both forms draw an arrow along
			// the point's forward direction.
			DrawGizmos(Color.yellow, 0.35f);
		}

		private void DrawGizmos(Color color, float radius) {
			Gizmos.color = color;
			Gizmos.DrawSphere(transform.position, radius);

			GizmoUtils.DrawArrowForGizmo(transform.position, transform.forward, 0.25f, 20.0f);
		}
	}
}
