/*
 * A rotating camera that sweeps between two scan directions and raises an alarm when a visible
 * player enters its child Trigger. Initialize subscribes to that trigger's events and fixes the
 * scan directions; OnUpdate then counts down any security deactivation, turns m_Rotator through
 * the sweep or toward the current target, and runs the alarm countdown. TriggerAlarm records where
 * the player was seen, starts a looping sound and broadcasts Noise.Appeared, and AI are drawn to
 * that recorded spot through IAttractiveObject. Switching the camera off clears target and alarm.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    public class SecurityCamera : BaseBehaviour, IGameplayObject, IAttractiveObject, ISecurityObject
    {
        [SerializeField]
        private float m_ScanAngle = 45.0f;
        [SerializeField]
        private float m_RotationDuration = 3.0f;
        /// <summary>
        /// Seconds between sweep direction changes.
        /// </summary>
        [SerializeField]
        private float m_ScanInterval = 3.0f;
        /// <summary>
        /// Passed to Vector3.RotateTowards as a per-second radian step; 2 turns about 115 degrees
        /// per second.
        /// </summary>
        [SerializeField]
        private float m_RotationScanSpeed = 2.0f;
        [SerializeField]
        private float m_AlarmDuration = 30.0f;

        [SerializeField]
        private Transform m_Rotator;

        [SerializeField]
        private GameObject m_SensorActive;

        [SerializeField]
        private GameObject m_SensorPassive;

        private GameplayDirector m_Director;
        /// <summary>
        /// Current sweep target; zero means no sweep has started yet.
        /// </summary>
        private Vector3 m_ScanDir;
        private Vector3 m_LeftScanDir;
        private Vector3 m_RightScanDir;
        private float m_NextScanTime;
        private Trigger m_Trigger;
        private Agent m_Target;
        /// <summary>
        /// Player position at the moment of the last alarm, not updated while tracking.
        /// </summary>
        private Vector3 m_AlarmPosition;
        private AudioSource m_Audio;
        private float m_AlarmTimeLeft;
        private float m_DisabledTime;
        private bool m_IsActive;

        public bool IsActive
        {
            get => m_IsActive;
            private set => SetActiveState(value);
        }
        #region IGameplayObject
        bool IGameplayObject.IsInitialized => m_Director != null;

        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            // Searches inactive children too; the trigger is required, since its events are
            // subscribed without a check.
            m_Trigger = GetComponentInChildren<Trigger>(true);
            m_Audio = GetComponent<AudioSource>();

            m_Trigger.AgentEnter += OnAgentEnter;
            m_Trigger.AgentExit += OnAgentExit;
            m_Trigger.AgentStay += OnAgenStay;

            // Create scan positions
            m_ScanDir = Vector3.zero;
            // Rotated about world Y from the rotator's forward at this moment and never
            // recomputed, so turning the camera afterwards keeps the old sweep.
            m_LeftScanDir = Quaternion.Euler(0.0f, -m_ScanAngle, 0.0f) * m_Rotator.forward;
            m_RightScanDir = Quaternion.Euler(0.0f, m_ScanAngle, 0.0f) * m_Rotator.forward;

            // Practice difficulty leaves the camera off, so it never targets or alarms there.
            IsActive = director.Difficulty.Type != EDifficulty.Practice;
        }
        void IGameplayObject.Reset()
        {
            // Reset leaves the active state and any deactivation countdown unchanged.
            m_AlarmTimeLeft = 0.0f;
            m_Target = null;
            StopSound();
        }
        void IGameplayObject.Deinitialize()
        {
            // Covers the case where Initialize never ran, since m_Trigger is only set there.
            if (m_Trigger == null)
                return;

            m_Trigger.AgentEnter -= OnAgentEnter;
            m_Trigger.AgentExit -= OnAgentExit;
            m_Trigger.AgentStay -= OnAgenStay;
        }
        #endregion
        #region IAttractiveObject
        /// <summary>
        /// AI head to where the player was seen, not to the camera.
        /// </summary>
        Vector3 IAttractiveObject.Position => m_AlarmPosition;

        void IAttractiveObject.Inspect(Agent agent)
        {
            // Nothing to do here
        }
        #endregion
        #region ISecurityObject
        void ISecurityObject.Deactivate(float duration)
        {
            // The camera accepts every deactivation; a duration of zero or less keeps it off,
            // since the countdown in OnUpdate never starts.
            m_DisabledTime = duration;
            IsActive = false;
        }
        #endregion
        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Nothing runs until Initialize has set the director.
            if (m_Director == null)
                return;

            if (m_DisabledTime > 0.0f)
            {
                m_DisabledTime -= Time.deltaTime;
                if (m_DisabledTime < 0.0f)
                {
                    m_DisabledTime = 0.0f;
                    // Reactivation re-checks the difficulty, so the camera stays off in Practice.
                    IsActive = m_Director.Difficulty.Type != EDifficulty.Practice;
                }
            }

            // Sweeping and tracking go on while switched off; only targeting and alarms stop.
            if (m_Target == null)
                UpdateIdle();
            else
                UpdateTarget();

            UpdateAlarm();
        }

        private void OnAgentEnter(Agent agent)
        {
            PlayerEnter(agent as Player);
        }

        private void OnAgentExit(Agent agent)
        {
            PlayerExit(agent as Player);
        }

        /// <summary>
        /// Picks up a player who entered while hidden and later came out, since the enter event
        /// ignored them then; returns while a target is held so the alarm is not re-triggered each
        /// step.
        /// </summary>
        private void OnAgenStay(Agent agent)
        {
            if (m_Target != null)
                return;

            Player player = agent as Player;
            if (player == null)
                return;
            
            if (player.IsHidden)
                return;
            
            PlayerEnter(player);
        }

        /// <summary>
        /// Every m_ScanInterval seconds the sweep target flips between left and right, starting
        /// with left; between flips the rotator turns toward the current one.
        /// </summary>
        private void UpdateIdle()
        {
            float time = Time.timeSinceLevelLoad;

            // Start scanning
            if (m_NextScanTime < time)
            {
                // m_NextScanTime starts at zero, so the first update after level load already
                // picks the left direction.
                m_NextScanTime = GetNextScanTime();

                // Toggle scanning dir
                if (m_ScanDir == m_RightScanDir)
                {
                    m_ScanDir = m_LeftScanDir;
                }
                else if (m_ScanDir == m_LeftScanDir)
                {
                    m_ScanDir = m_RightScanDir;
                }
                else if (m_ScanDir == Vector3.zero)
                {
                    m_ScanDir = m_LeftScanDir;
                }
            }

            if (m_ScanDir == Vector3.zero)
                return;

            RotateToDirection(m_ScanDir, m_RotationScanSpeed);
        }

        private void UpdateTarget()
        {
            Vector3 targetDir = m_Target.Position - m_Rotator.position;
            // Tracking is limited to the same turn rate as the sweep.
            RotateToDirection(targetDir.normalized, m_RotationScanSpeed);
        }

        private void UpdateAlarm()
        {
            // Zero marks no running alarm; otherwise m_AlarmTimeLeft holds the seconds left.
            if (m_AlarmTimeLeft == 0.0f)
                return;

            // Decrement alarm time
            m_AlarmTimeLeft -= Time.deltaTime;
            if (m_AlarmTimeLeft > 0.0f)
                return;

            m_AlarmTimeLeft = 0.0f;
            StopSound();
        }

        /// <summary>
        /// Turns at most speed * deltaTime radians toward targetDir and stops adjusting within 1
        /// degree; example at 60 fps with speed 2: about 0.033 radians, or 1.9 degrees, per frame.
        /// Returns the angle measured before turning.
        /// </summary>
        private float RotateToDirection(Vector3 targetDir, float speed)
        {
            var destRot = Quaternion.LookRotation(targetDir);
            var angle = Quaternion.Angle(destRot, m_Rotator.rotation);
            if (angle > 1.0f)
            {
                float deltaRot = speed * Time.deltaTime;
                Vector3 newDir = Vector3.RotateTowards(m_Rotator.forward, targetDir, deltaRot, 0.0f);

                var newRot = Quaternion.LookRotation(newDir);
                newRot.eulerAngles = new Vector3(newRot.eulerAngles.x, newRot.eulerAngles.y, newRot.eulerAngles.z);
                m_Rotator.rotation = newRot;
            }

            return angle;
        }

        private float GetNextScanTime()
        {
            return Time.timeSinceLevelLoad + m_ScanInterval;
        }

        /// <summary>
        /// Each qualifying entry retargets and re-triggers the alarm, restarting its countdown and
        /// moving m_AlarmPosition.
        /// </summary>
        private void PlayerEnter(Player player)
        {
            if (player == null)
                return;

            // Ignore inactive
            if (!IsActive)
                return;

            // Invisible player
            if (player.IsHidden)
                return;

            // GhostMode player
            if (player.IsGhostMode)
                return;

            m_Target = player;

            TriggerAlarm();
        }

        /// <summary>
        /// An exit while hidden is ignored, so the target stays set until a later visible exit,
        /// Reset or switching off.
        /// </summary>
        private void PlayerExit(Player player)
        {
            if (player == null)
                return;

            // Ignore inactive
            if (!IsActive)
                return;

            // Invisible player
            if (player.IsHidden)
                return;

            m_Target = null;
        }

        private void TriggerAlarm()
        {
            PlaySound();
            m_AlarmPosition = m_Target.Position;
            // Alarm length comes from the director's game settings, not from this camera's fields.
            m_AlarmTimeLeft = m_Director.GameSettings.Security.AlarmDuration;

            // Send noise message to all AI
            Messages.Send(MessageID.Noise.Appeared, this);
        }

        #region Audio

        /// <summary>
        /// A clip already playing is not restarted, so repeated alarms keep one continuous loop.
        /// </summary>
        private void PlaySound()
        {
            if (m_Audio == null)
                return;

            if (m_Audio.isPlaying)
                return;

            m_Audio.loop = true;
            m_Audio.Play();
        }

        private void StopSound()
        {
            if (m_Audio == null)
                return;

            m_Audio.Stop();
        }
        #endregion
        #region Visuals

        /// <summary>
        /// Both sensor objects are set without null checks, so both must be assigned; switching off
        /// clears target, alarm and sound at once.
        /// </summary>
        private void SetActiveState(bool isActive)
        {
            m_IsActive = isActive;
            m_SensorActive.SetActive(isActive);
            m_SensorPassive.SetActive(!isActive);

            if (!isActive)
            {
                m_AlarmTimeLeft = 0.0f;
                m_Target = null;
                StopSound();
            }
        }
        #endregion
    }
}
