/*
 * Turns a player trigger into an alarm that draws AI: an allowed player entering or staying starts
 * a looping clip and a Noise.Appeared broadcast, repeated on a fixed interval while the alarm
 * runs. Three flags drive it: IsActive (sensor on, switched off for a time through
 * ISecurityObject), IsAlarm (alarm running) and IsFinished (set by DestroyZone, blocks further
 * alarms). A running alarm ends after m_Duration seconds, after a random delay once an agent
 * inspects it, or at once on inspection when the AI range has no positive maximum. OnUpdate drives
 * every timer from Time.deltaTime.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class AttractiveZone : Trigger, IAttractiveObject, ISecurityObject
    {
        [SerializeField]
        private bool m_CanBeDisabled;

        [SerializeField]
        private bool m_IgnoreHidingPlayer;

        [SerializeField]
        private SurfaceData.Sounds m_Sounds;

        [SerializeField]
        private bool m_IsSilent;

        /// <summary>
        /// Zero or less turns off the self-deactivation timer, so the alarm then ends through AI
        /// inspection, DestroyZone, OnReset or switching the zone off.
        /// </summary>
        [Tooltip("Pokud tohle je nastaveno na 0, tak se ceka na to, ze to prijde zastavit AI-cko")]
        [SerializeField]
        private float m_Duration;

        /// <summary>
        /// Range the AI stop delay is rolled from; a Max of zero or less makes any inspection stop
        /// the alarm at once instead.
        /// </summary>
        [SerializeField]
        private FloatRange m_AIDeactivationDuration;

        [Header("Effects")]
        [SerializeField]
        private GameObject m_SensorActive;

        [SerializeField]
        private GameObject m_SensorPassive;

        [Space]
        [Header("Coders Only")]
        [SerializeField]
        private float m_AttractInterval = 10;

        /// <summary>
        /// Countdowns in seconds; zero or less means the timer is not running.
        /// </summary>
        private float m_SelfDeactivationTime;
        private float m_AIDeactivationTime;
        /// <summary>
        /// Time left until the next rebroadcast; ending an alarm does not reset it, so a new alarm
        /// continues from the leftover value.
        /// </summary>
        private float m_AttractTime;
        /// <summary>
        /// Seconds left of a security deactivation; while positive, OnUpdate does nothing else.
        /// </summary>
        private float m_DisabledTime;
        private bool m_IsActive;

        public AudioSource Audio { get; private set; }
        public bool IsFinished { get; private set; }
        public bool IsAlarm { get; private set; }

        public bool IsActive
        {
            get => m_IsActive;
            // Assigning goes through SetActiveState, which also swaps the sensor effects and stops
            // a running alarm when turning off.
            set => SetActiveState(value);
        }

        #region Internal

        /// <summary>
        /// Finishes the zone for good and stops a running alarm.
        /// </summary>
        public void DestroyZone()
        {
            // Nothing but OnInitialize clears IsFinished, so after this the zone can no longer
            // raise, inspect or run an alarm.
            IsFinished = true;
            DeactivateAlarm();
        }
        #endregion
        #region Trigger
        protected override void OnInitialize()
        {
            base.OnInitialize();

            // OnReset and PlayAlarmSound use Audio without a null check, so the zone expects an
            // AudioSource on the same object.
            Audio = GetComponent<AudioSource>();

            IsFinished = false;
            IsAlarm = false;
            // Goes through SetActiveState, so the sensor effects match the active state from the
            // start.
            IsActive = true;
        }

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            if (!CanActivateAlarm(player))
                return;

            ActivateAlarm();
        }

        protected override void OnPlayerStay(Player player)
        {
            base.OnPlayerStay(player);

            // Runs every physics step while the player is inside, so an alarm that ended by its
            // own timer restarts at once if the player is still there; ActivateAlarm returns early
            // while an alarm runs, so this does not rebroadcast each step.
            if (!CanActivateAlarm(player))
                return;

            ActivateAlarm();
        }


        protected override void OnEnemyEnter(Enemy enemy)
        {
            base.OnEnemyEnter(enemy);

            // Any enemy walking in counts as an inspection with no agent, which can start the AI
            // stop delay or end the alarm outright.
            Inspect(null);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            float deltaTime = Time.deltaTime;

            // Time deactivated; the zone is active again once the time has run out.
            if (m_DisabledTime > 0.0f)
            {
                m_DisabledTime -= deltaTime;
                if (m_DisabledTime <= 0.0f)
                    IsActive = true;
                // Returning here skips the alarm timers for this frame, including the frame the
                // zone turns active again.
                return;
            }

            if (!IsAlarm)
                return;

            if (IsFinished)
                return;

            // The rebroadcast runs before the stop timers, so on the frame an alarm ends it may
            // still send one last Noise.Appeared.
            UpdateAttract(deltaTime);
            UpdateSelfDeactivation(deltaTime);
            UpdateAIDeactivation(deltaTime);
        }

        protected override void OnReset()
        {
            base.OnReset();

            // Clears the alarm and its timers but leaves IsActive, IsFinished and any security
            // deactivation countdown as they are.
            Audio.Stop();
            IsAlarm = false;
            m_SelfDeactivationTime = 0.0f;
            m_AIDeactivationTime = 0.0f;
            m_AttractTime = 0.0f;
        }
        #endregion
        #region IAttractiveObject
        /// <summary>
        /// AI are drawn to the zone's own position, not to where the player stood.
        /// </summary>
        Vector3 IAttractiveObject.Position => transform.position;

        void IAttractiveObject.Inspect(Agent agent)
        {
            Inspect(agent);
        }
        #endregion
        #region ISecurityObject
        void ISecurityObject.Deactivate(float duration)
        {
            // Ignore
            if (!m_CanBeDisabled)
                return;

            // A duration of zero or less switches the zone off with no countdown, so the OnUpdate
            // timer never turns it back on.
            m_DisabledTime = duration;
            IsActive = false;
        }
        #endregion

        /// <summary>
        /// Starts the AI stop delay at most once while it runs: later calls return until
        /// DeactivateAlarm clears it.
        /// </summary>
        private void Inspect(Agent agent)
        {
            if (IsFinished)
                return;

            if (!IsAlarm)
                return;

            // In deactivaton sequence we cant inspect for the next agent
            if (m_AIDeactivationTime > 0.0f)
                return;

            if (m_AIDeactivationDuration.Max <= 0.0f)
            {
                DeactivateAlarm();
                return;
            }

            // Example: a roll of 3.4 ends the alarm 3.4 seconds later through
            // UpdateAIDeactivation; a roll of zero or less starts no countdown, so the next
            // inspection rolls again.
            m_AIDeactivationTime = m_AIDeactivationDuration.GetRandomValue();
        }

        /// <summary>
        /// Returns false when no clip is picked, which keeps ActivateAlarm from starting; a silent
        /// zone reports success so its alarm runs without sound.
        /// </summary>
        private bool PlayAlarmSound()
        {
            // disable clips
            if (m_IsSilent)
                return true;

            AudioClip clip = m_Sounds.Clips.GetRandomElement();
            if (clip == null)
                return false;

            Audio.loop = true;
            Audio.clip = clip;
            Audio.Play();

            return true;
        }

        /// <summary>
        /// Guards keep one alarm at a time and require the zone to be on; the self-stop countdown
        /// starts only when m_Duration is positive.
        /// </summary>
        private void ActivateAlarm()
        {
            if (!IsActive)
                return;

            if (IsAlarm)
                return;

            if (!PlayAlarmSound())
                return;

            if (m_Duration > 0.0f)
                m_SelfDeactivationTime = m_Duration;

            IsAlarm = true;
            // If m_AttractTime is already zero or less, the next OnUpdate broadcasts again
            // straight away before the interval starts.
            Messages.Send(MessageID.Noise.Appeared, this);
        }

        /// <summary>
        /// Does nothing when no alarm runs, so DestroyZone and SetActiveState can call it
        /// unconditionally.
        /// </summary>
        private void DeactivateAlarm()
        {
            if (!IsAlarm)
                return;

            Audio.Stop();
            m_SelfDeactivationTime = 0.0f;
            m_AIDeactivationTime = 0.0f;
            IsAlarm = false;
        }

        /// <summary>
        /// Example: with m_Duration 8 the alarm stops 8 seconds after ActivateAlarm set the
        /// countdown.
        /// </summary>
        private void UpdateSelfDeactivation(float deltaTime)
        {
            // Zone self deactivation is ignored
            if (m_Duration <= 0.0f)
                return;

            m_SelfDeactivationTime -= deltaTime;
            if (m_SelfDeactivationTime > 0.0f)
                return;

            DeactivateAlarm();
        }

        private void UpdateAIDeactivation(float deltaTime)
        {
            // Without a positive maximum, Inspect already stops the alarm directly, so there is no
            // countdown to run.
            if (m_AIDeactivationDuration.Max <= 0.0f)
                return;

            // Zone AI deactivation is ignored
            if (m_AIDeactivationTime <= 0.0f)
                return;

            m_AIDeactivationTime -= deltaTime;
            if (m_AIDeactivationTime > 0.0f)
                return;

            DeactivateAlarm();
        }

        /// <summary>
        /// Example: with the default interval of 10, a due countdown broadcasts and restarts at 10,
        /// so the next broadcast comes 10 seconds later.
        /// </summary>
        private void UpdateAttract(float deltaTime)
        {
            m_AttractTime -= deltaTime;
            if (m_AttractTime > 0.0f)
                return;

            Messages.Send(MessageID.Noise.Appeared, this);
            m_AttractTime = m_AttractInterval;
        }

        /// <summary>
        /// Practice difficulty never raises an alarm; a hiding player is skipped only when
        /// m_IgnoreHidingPlayer is set, otherwise hiding gives no cover.
        /// </summary>
        private bool CanActivateAlarm(Player player)
        {
            if (!IsActive)
                return false;

            if (IsFinished)
                return false;

            if (GameplayDirector.Difficulty.Type == EDifficulty.Practice)
                return false;

            // ignore the ghost mode
            if (player.IsGhostMode)
                return false;

            if (player.IsHidden && m_IgnoreHidingPlayer)
                return false;

            return true;
        }

        /// <summary>
        /// When present, the two sensor objects show opposite states; turning off also ends a
        /// running alarm.
        /// </summary>
        private void SetActiveState(bool isActive)
        {
            m_IsActive = isActive;
            if (m_SensorActive != null)
                m_SensorActive.gameObject.SetActive(isActive);
            if (m_SensorPassive != null)
                m_SensorPassive.gameObject.SetActive(!isActive);

            if (!isActive)
                DeactivateAlarm();
        }
    }
}
