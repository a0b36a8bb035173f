/*
 * Central controller of a game scene. When the scene initializes it, it loads settings, lives and
 * difficulty, collects waypoints, spawn points and the child managers, generates the wishlist,
 * initializes the managers and every gameplay object, spawns the wish items, and subscribes to the
 * player-caught message. Start then spawns the actors and sets IsGameRunning. Each frame it sends
 * due queued messages, polls enemy pursuit, and adds to play time while running. A catch runs a
 * coroutine that takes a life and then offers an ad-paid extra life once, ends the game, or
 * respawns the actors and resets all gameplay objects.
 */
namespace Game.Gameplay {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using GUI;
	using Marketing;
	using UnityEngine;
	using Settings;

	public class GameplayDirector : MonoBehaviour, ISceneObject {
		/// <summary>
		/// Enemy pursuit is polled four times per second, not every frame.
		/// </summary>
		private const float PURSUIT_CHECK_INTERVAL = 0.25f;

		#region Fields

		[SerializeField]
		private EDifficulty m_InitialDifficulty;

		[SerializeField]
		private EControlType m_ControlType;

		[SerializeField]
		private bool DEBUG_SPAWNINTEMS;

		/// <summary>
		/// Level time at which the next queued message is due; zero or less means none is pending.
		/// </summary>
		private float m_MesageTime;
		/// <summary>
		/// Limits the rewarded-ad extra life to one offer per game.
		/// </summary>
		private bool m_ExtraLifeOffered;
		private bool m_IsPursuit;
		private float m_PursuitCheckTime;

		/// <summary>
		/// Queue of pending messages; the head is sent first and removed when it is sent.
		/// </summary>
		private readonly List<MessageSettings> m_Messages = new List<MessageSettings>();

		/// <summary>
		/// Every IGameplayObject under this object, including inactive ones; readiness checks and
		/// round resets go through this list.
		/// </summary>
		private readonly List<IGameplayObject> m_GameplayObjects = new List<IGameplayObject>();

		private readonly List<DifficultyControlledItem> m_DifficultyItems = new List<DifficultyControlledItem>(8);
		private readonly List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>(32);
		private readonly List<Pickup> m_Pickups = new List<Pickup>(32);
		private readonly List<ISecurityObject> m_SecurityObjects = new List<ISecurityObject>(16);
		private readonly List<Wish> m_Wishlist = new List<Wish>(32);
		private readonly WishlistGenerator m_WishlistGenerator = new WishlistGenerator();

		#endregion

		#region Properties

		public GameScene Scene { get; private set; }
		public GameSettings GameSettings { get; private set; }

		public AudioManager AudioManager { get; private set; }
		public TrapsManager TrapsManager { get; private set; }
		public WaypointsManager WaypointsManager { get; private set; }
		public SpawnManager SpawnManager { get; private set; }
		public MoneyManager MoneyManager { get; private set; }
		public EmotesManager EmotesManager { get; private set; }
		public EffectManager EffectManager { get; private set; }

		public DifficultySettings Difficulty { get; private set; }

		public int Attempt { get; private set; }
		public int Lives { get; private set; }
		public int MaxLives { get; private set; }
		public bool IsGameRunning { get; private set; }
		public bool IsSecretRoomDiscovered { get; set; }

		public float MusicVolume {
			get { return AudioManager.MusicVolume; }
			set { SetMusicVolume(value); }
		}

		public List<InteractiveObject> InteractiveObjects { get { return m_InteractiveObjects; } }
		public List<Pickup> Pickups { get { return m_Pickups; } }

		public Waypoint[] Waypoints { get; private set; }
		public Player Player { get; private set; }
		public List<Enemy> Enemies { get { return SpawnManager.SpawnedEnemies; } }
		public List<Wish> Wishlist { get { return m_Wishlist; } }
		public SpawnPoint[] SpawnPoints { get; private set; }

		public float LastRoundEndTime { get; private set; }
		public DateTime StartDateTime { get; private set; }
		public EControlType ControlType { get { return GetControlType(); } }
		public float LookSensitivity { get; private set; }

		public int MinWishesToFulfill { get; private set; }
		public bool IsPursuit { get { return m_IsPursuit; } }
		public float PlayTime { get; private set; }

		#endregion

		/// <summary>
		/// Freezing the time scale also stops every timer here that uses scaled Time.deltaTime and
		/// every WaitForSeconds.
		/// </summary>
		public void Pause(bool pause) {
			Time.timeScale = pause ? 0.0f : 1.0f;
		}

		public void SetLookSensitivity(float value) {
			LookSensitivity = value;
			// The sensitivity is also stored per control type in the user settings.
			UserSettings.SetLookSensitivity(ControlType, value);
		}

		public void SetAlarm(Vector3 position) { }

		public bool CanFinishGame() {
			return Player.WishesFulfilled >= MinWishesToFulfill;
		}

		public float GetWishesProgress() {
			// Avoids division by zero when no wishes are required. For example, 3 fulfilled of 4
			// required gives 0.75.
			if (MinWishesToFulfill == 0) {
				return 0.0f;
			}
			return (float) Player.WishesFulfilled / (float) MinWishesToFulfill;
		}

		/// <summary>
		/// Stops the round at once, then waits for the success view before finishing the scene.
		/// </summary>
		public void FinishGame(ExitInteractiveObject interactiveObject) {
			IsGameRunning = false;
			StartCoroutine(FinishGameSuccessful_Coroutine());
		}

		public int GetRemainingWishes() {
			// Negative once the player goes past the minimum; for example, 5 fulfilled of 4
			// required gives -1.
			return MinWishesToFulfill - Player.WishesFulfilled;
		}

		public void DisableSecurity() {
			// Every security object is switched off for the same configured duration, and the
			// message carries that duration.
			float duration = GameSettings.Security.DeactivationDuration;
			foreach (var securityObject in m_SecurityObjects) {
				securityObject.Deactivate(duration);
			}
			Messages.Send(MessageID.Security.Deactivated, this, duration);
		}

		private void OnDestroy() {
			// Removes the player-caught subscription made in Initialize.
			Deinitialize();
		}

		private void Update() {
			float deltaTime = Time.deltaTime;

			TrySendMessage();
			UpdatePursuitState(deltaTime);

			if (IsGameRunning) {
				PlayTime += deltaTime;
			}
		}

		private void UpdatePursuitState(float deltaTime) {
			// The timer counts down to below zero before a check runs, then rearms itself. The
			// pursuit flag keeps its last value between checks.
			if (m_PursuitCheckTime >= 0.0f) {
				m_PursuitCheckTime -= deltaTime;
				return;
			}
			m_PursuitCheckTime = PURSUIT_CHECK_INTERVAL;

			var enemies = SpawnManager.SpawnedEnemies;
			int count = enemies.SafeCount();
			bool isPursuit = false;
			for (int i = 0; i < count; i++) {
				var enemy = enemies[i];
				// A single pursuing enemy is enough to set the flag.
				if (!enemy.IsPursuit) {
					continue;
				}
				isPursuit = true;
				break;
			}
			m_IsPursuit = isPursuit;
		}

		#region ISceneObject

		bool ISceneObject.IsReadyForActivation { get { return GetIsReadyForActivation(); } }

		void ISceneObject.Initialize(IScene scene) {
			// The scene is null when it is not a GameScene.
			Scene = scene as GameScene;
			Initialize();
		}

		void ISceneObject.Start(IScene scene) {
			StartCoroutine(GameStart_Coroutine());
		}

		#endregion

		private void OnPlayerCatched(object sender, object data) {
			StartCoroutine(PlayerCatched_Coroutine());
		}

		/// <summary>
		/// Stops the round, shows the busted view for 2.5 s, and then takes a life and counts an
		/// attempt.
		/// </summary>
		private IEnumerator PlayerCatched_Coroutine() {
			IsGameRunning = false;

			var bustedView = Scene.Frontend.Push<BustedView>();
			yield return new WaitForSeconds(2.5f);
			bustedView.Close();

			Lives--;
			Attempt++;
			StoreAttempt();

			// is the game really over?
			if (Lives <= 0) {
				if (AdsManager.IsRewardedVideoAvailable()) {
					yield return OfferExtraLife_Coroutine();
				} else {
					yield return FinishGame_Coroutine();
				}
			}

			// last chance?
			if (Lives <= 0) {
				yield break;
			}

			// respawn ...
			var view = Scene.Frontend.Show<RespawnView>();
			yield return new WaitForSeconds(1.0f);

			SpawnManager.RespawnPlayer();
			// On Easy difficulty enemies are neither spawned nor respawned.
			if (Difficulty.Type != EDifficulty.Easy) {
				SpawnManager.RespawnEnemies();
			}

			// Gameplay objects are reset after the respawn, and the round resumes only after that.
			ResetGameplay();

			if (view != null) {
				view.Close();
			}

			LastRoundEndTime = Time.timeSinceLevelLoad;
			IsGameRunning = true;
		}

		/// <summary>
		/// The order matters. The wishlist must exist before MinWishesToFulfill and SpawnItems read
		/// it, SpawnManager must be initialized before Player is read from it, and gameplay objects
		/// are loaded before item spawning adds to m_Pickups.
		/// </summary>
		private void Initialize() {
			GameSettings = SettingsManager.Instance.GameSettings;

			Attempt = 1;
			MaxLives = GameSettings.MaxLives;
			Lives = GameSettings.BasicStartLives;

			var iapSettings = SettingsManager.GetSettings<IAPItemSettings>(GameSettings.InAppPurchases.ExtraLife);
			if (UserSettings.GetHasIAP(iapSettings)) {
				// Owning the extra-life purchase replaces the basic starting lives with the
				// premium count.
				Lives = GameSettings.PremiumStartLives;
			}

			StoreAttempt();

			EDifficulty userDifficulty = UserSettings.GetDifficulty();
			// A stored DEBUG difficulty falls back to the value set in the inspector.
			if (userDifficulty == EDifficulty.DEBUG) {
				userDifficulty = m_InitialDifficulty;
			}

			// The false argument excludes inactive children.
			Waypoints = GetComponentsInChildren<Waypoint>(false);
			SpawnPoints = GetComponentsInChildren<SpawnPoint>(false);

			WaypointsManager = GetComponentInChildren<WaypointsManager>();
			TrapsManager = GetComponentInChildren<TrapsManager>();
			AudioManager = GetComponentInChildren<AudioManager>();
			SpawnManager = GetComponentInChildren<SpawnManager>();
			MoneyManager = GetComponentInChildren<MoneyManager>();
			EmotesManager = GetComponentInChildren<EmotesManager>();
			EffectManager = GetComponentInChildren<EffectManager>();

			GenerateWishList();

			SpawnManager.Initialize(this);
			WaypointsManager.Initialize(this);
			AudioManager.Initialize(this);
			MoneyManager.Initialize(this);
			EmotesManager.Initialize(this);
			EffectManager.Initialize(this);
			TrapsManager.Initialize(this);

			Player = SpawnManager.Player;

			Difficulty = GameSettings.GetDificultySettings(userDifficulty);
			// The count is truncated. For example, 10 wishes with a fraction of 0.65 require 6
			// wishes.
			MinWishesToFulfill = (int)(Wishlist.Count * Difficulty.MinWishesToFulfill);

			CreateStartDateTime();

			float lookSensitivity = UserSettings.GetLookSensitivity(ControlType);
			// A stored value of zero counts as unset and is replaced by the default for the
			// control type.
			lookSensitivity = lookSensitivity == 0.0f ? GameSettings.GetLookSensitivity(ControlType).Default : lookSensitivity;
			SetLookSensitivity(lookSensitivity);

			LoadGameplayObjects();
			SpawnItems();

			MusicVolume = UserSettings.GetMusiVolume();

			// The messages are copied so that sending them does not remove entries from the
			// settings list.
			m_Messages.AddRange(GameSettings.Messages);

			Messages.Subscribe(MessageID.Player.Catched, this, OnPlayerCatched);
		}

		private void Deinitialize() {
			Messages.Unsubscribe(MessageID.Player.Catched, this, OnPlayerCatched);
		}

		private void ScheduleNextPlayerSpeakMessage() {
			if (m_Messages.Count == 0) {
				return;
			}
			// The delay is measured from the moment of scheduling. For example, a delay of 5
			// scheduled at 12 s makes the message due at 17 s.
			m_MesageTime = Time.timeSinceLevelLoad + m_Messages[0].Delay;
		}

		private void TrySendMessage() {
			if (m_MesageTime <= 0.0f) {
				return;
			}
			if (m_MesageTime > Time.timeSinceLevelLoad) {
				return;
			}
			// Marks nothing as pending until ScheduleNextPlayerSpeakMessage sets a new time. With
			// an empty queue it stays that way.
			m_MesageTime = float.MinValue;
			var message = m_Messages[0];
			m_Messages.RemoveAt(0);
			Messages.Send(MessageID.Game.Message, this, message);
			ScheduleNextPlayerSpeakMessage();
		}

		private void LoadGameplayObjects() {
			// The true argument includes inactive children.
			GetComponentsInChildren(true, m_GameplayObjects);
			foreach (var gameplayObject in m_GameplayObjects) {
				if (gameplayObject == null) {
					return;
				}

				gameplayObject.Initialize(this);

				// One object can land in several category lists when it implements more than one
				// of these types.
				m_InteractiveObjects.AddNotNull(gameplayObject as InteractiveObject);
				m_DifficultyItems.AddNotNull(gameplayObject as DifficultyControlledItem);
				m_Pickups.AddNotNull(gameplayObject as Pickup);
				m_SecurityObjects.AddNotNull(gameplayObject as ISecurityObject);
			}
		}

		private void SpawnItems() {
			foreach (var wish in m_Wishlist) {
				// A wish whose item cannot be spawned is left out of the pickups.
				var pickup = SpawnManager.SpawnItem(wish.Item);
				if (pickup == null) {
					continue;
				}
				pickup.Initialize(wish);
				m_Pickups.AddNotNull(pickup);
			}

			// spawn forced items asap, because they have priority
			SpawnManager.SpawnForcedItems(m_Pickups);

			// spawn inventory items
			SpawnManager.SpawnInventoryItems(m_Pickups);
		}

		private void GenerateWishList() {
			m_WishlistGenerator.GenerateWishlist(m_Wishlist);
		}

		/// <summary>
		/// True when any ItemSpawnPoint lists the settings ID among its allowed items.
		/// </summary>
		private bool IsItemSpawnPoint(string settingsID) {
			for (int i = 0; i < SpawnPoints.SafeLength(); i++) {
				var itemPoint = SpawnPoints[i] as ItemSpawnPoint;
				if (itemPoint == null) {
					continue;
				}
				if (Array.Exists(itemPoint.AllowedItems, (obj) => obj == settingsID)) {
					return true;
				}
			}
			return false;
		}

		private void SetMusicVolume(float volume) {
			UserSettings.SetMusicVolume(volume);
			// Music starts only when neither the normal track nor the sneaking track is already
			// playing.
			if (!AudioManager.Music.isPlaying && !AudioManager.MusicSneaking.isPlaying) {
				AudioManager.Music.Play();
			}
			AudioManager.MusicVolume = volume;
		}

		private bool GetIsReadyForActivation() {
			// The scene may activate only after every gameplay object reports that it is
			// initialized. An empty list counts as ready.
			for (int i = 0; i < m_GameplayObjects.SafeCount(); ++i) {
				var gameplayObject = m_GameplayObjects[i];
				if (!gameplayObject.IsInitialized) {
					return false;
				}
			}
			return true;
		}

		private void StoreAttempt() {
			UserSettings.SetAttempts(1);
		}

		private void ResetGameplay() {
			foreach (var gameplayObject in m_GameplayObjects) {
				gameplayObject.Reset();
			}
		}

		private IEnumerator GameStart_Coroutine() {
			IsGameRunning = false;

			// The start view stays up for 1 s before the actors are spawned.
			var view = Scene.Frontend.Show<GameplayStartView>();
			yield return new WaitForSeconds(1.0f);

			SpawnManager.SpawnPlayer();
			if (Difficulty.Type != EDifficulty.Easy) {
				SpawnManager.SpawnEnemies();
			}
			SpawnManager.SpawnNPCs();

			view.Close();

			IsGameRunning = true;
			// The message queue starts only once the round is running.
			ScheduleNextPlayerSpeakMessage();
		}

		private void CreateStartDateTime() {
			var settings = GameSettings.StartTime;
			var time = DateTime.Now;
			// Uses the current year with the configured month, day and time. DateTime throws
			// ArgumentOutOfRangeException for a date that does not exist, such as 29 February in a
			// non-leap year.
			StartDateTime = new DateTime(time.Year, settings.Month, settings.Day, settings.Hours, settings.Minutes, settings.Seconds);
		}

		/// <summary>
		/// Replaces the pickups list with debug items from every spawn point.
		/// </summary>
		private void DebugSpawnAllItems() {
			m_Pickups.Clear();
			foreach (var spawnPoint in SpawnPoints) {
				SpawnManager.SpawnDebugItems(spawnPoint, m_Pickups);
			}
		}

		private IEnumerator FinishGameSuccessful_Coroutine() {
			var view = Scene.Frontend.Show<GameSuccessView>();
			// Polls once per frame until the view reports that it is finished.
			while (!view.IsFinished) {
				yield return null;
			}
			Scene.FinishGame(true, true);
		}

		private EControlType GetControlType() {
			// Returns Touch in every case.
			return EControlType.Touch;
		}
		
		/// <summary>
		/// The first call waits each frame until the offer view has a result. A completed ad
		/// restores exactly one life, and any other result ends the game. Every later call goes
		/// straight to game over.
		/// </summary>
		private IEnumerator OfferExtraLife_Coroutine() {
			if (!m_ExtraLifeOffered) {
				m_ExtraLifeOffered = true;

				// Ask player for watching ad
				var offerView = Scene.Frontend.Push<OfferExtraLifeView>();
				while (offerView.Result == Game.EAdResult.None) {
					yield return null;
				}
				offerView.Close();

				if (offerView.Result == Game.EAdResult.Completed) {
					Lives = 1;
				} else {
					yield return FinishGame_Coroutine();
				}
			} else {
				yield return FinishGame_Coroutine();
			}
		}

		private IEnumerator FinishGame_Coroutine() {
			var gameOverView = Scene.Frontend.Show<GameOverView>();
			// The scene finishes only after the game over view reports that it is finished.
			while (!gameOverView.IsFinished) {
				yield return null;
			}

			Scene.FinishGame(false, true);

			yield break;
		}
	}
}
