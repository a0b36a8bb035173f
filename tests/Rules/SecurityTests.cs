/*
 * Tests the level's security camera and alarm zone at different difficulties. Start builds a new
 * level and finds both objects, and every test calls it before anything else. CameraAlarm and
 * ZoneAlarm move the player to the camera view or zone centre, run the session briefly and report
 * whether the siren or alarm is on. Each call therefore leaves the player at that spot for the
 * next check.
 */
using Game.Content;
using Game.Gameplay;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rules
{
    /// <summary>
    /// The level's security camera (its view centred at (-16, 1, -5)) and alarm zone (centred at
    /// (-12, 1, -5)); on Easy no guard comes to catch the player standing in them.
    /// </summary>
    public class SecurityTests
    {
        private static readonly Vector3 CameraView = new Vector3(-16.0f, 1.0f, -5.0f);
        private static readonly Vector3 AlarmZone = new Vector3(-12.0f, 1.0f, -5.0f);

        private GameSession m_Session;
        private SecurityCamera m_Camera;
        private AttractiveZone m_Zone;

        [Fact]
        public void OnPracticeCamerasAreOffAndAlarmZonesStaySilent()
        {
            // On Practice the camera is off, and neither the siren nor the zone reacts to the
            // player standing in them.
            Start(EDifficulty.Practice);

            Assert.False(m_Camera.IsActive);
            Assert.False(CameraAlarm(), "camera");
            Assert.False(ZoneAlarm(), "zone");
        }

        [Fact]
        public void TheCameraIgnoresGhostAndHiddenPlayersUntilItSeesThem()
        {
            Start(EDifficulty.Easy);
            Player player = m_Session.Player;
            var fittingRoom = Object.FindObjectOfType<HidingPlace>();

            // A ghost player sets nothing off, and neither does a player in the fitting room. The
            // same player steps out and is seen.
            player.IsGhostMode = true;
            Assert.False(CameraAlarm());
            player.IsGhostMode = false;
            player.UseHidingPlace(fittingRoom);
            Assert.False(CameraAlarm());
            player.LeaveHidingPlace(fittingRoom);
            Assert.True(CameraAlarm());
        }

        [Fact]
        public void TheZoneIgnoresGhostPlayersAndHiddenOnesOnlyWhenSetTo()
        {
            Start(EDifficulty.Easy);
            Player player = m_Session.Player;
            var fittingRoom = Object.FindObjectOfType<HidingPlace>();
            // The zone is set to ignore hidden players before the checks.
            m_Zone.Set("m_IgnoreHidingPlayer", true);

            player.UseHidingPlace(fittingRoom);
            Assert.False(ZoneAlarm());
            // Ghost mode is turned on before leaving the hiding place, so the player is never both
            // visible and non-ghost while in the zone.
            player.IsGhostMode = true;
            player.LeaveHidingPlace(fittingRoom);
            Assert.False(ZoneAlarm());
            player.IsGhostMode = false;
            player.UseHidingPlace(fittingRoom);
            // The setting is switched back after hiding, and the hidden player then raises the
            // alarm.
            m_Zone.Set("m_IgnoreHidingPlayer", false);
            Assert.True(ZoneAlarm());
        }

        [Fact]
        public void DisabledSecurityComesBackOnlyOnceTheDeactivationDurationIsOver()
        {
            Start(EDifficulty.Easy);
            float duration = m_Session.Director.GameSettings.Security.DeactivationDuration;

            m_Session.Director.DisableSecurity();

            // The first wait ends one second before the duration is over, and the zone and camera
            // are still off. The second wait brings the total to duration + 0.5, so both are back.
            Assert.False(ZoneAlarm(duration - 1.0f));
            Assert.False(m_Camera.IsActive);
            Assert.True(ZoneAlarm(1.5f));
            Assert.True(m_Camera.IsActive);
            Assert.True(CameraAlarm());
        }

        private void Start(EDifficulty difficulty)
        {
            m_Session = new GameSession().StartLevel(difficulty);
            m_Camera = Object.FindObjectOfType<SecurityCamera>();
            m_Zone = Object.FindObjectOfType<AttractiveZone>();
        }

        /// <summary>
        /// Puts the player into the camera's view for a moment: is the siren on?
        /// </summary>
        private bool CameraAlarm()
        {
            m_Session.Player.Position = CameraView;
            m_Session.Do("wait 0.2");
            return m_Camera.GetComponent<AudioSource>().isPlaying;
        }

        private bool ZoneAlarm(float seconds = 0.2f)
        {
            m_Session.Player.Position = AlarmZone;
            // The invariant culture keeps the number as "1.5" instead of "1,5" in locales that use
            // a comma.
            m_Session.Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return m_Zone.IsAlarm;
        }
    }
}
