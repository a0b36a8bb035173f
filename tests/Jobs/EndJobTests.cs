/*
 * Plays whole rounds through GameSession's typed commands and checks how play ends: the pause
 * options and the settings they store, the success view and its trophies, the level's zones and
 * pooled effects, and the audio print-out. Each test builds a fresh GameSession, which clears the
 * game's singletons and starts with in-memory prefs, and StartLevel takes it from the main menu
 * into a running round. Moves, waits and taps then act on the level, and the assertions read the
 * printed Screen, the Director, the Player and the static settings. The tests share static state
 * such as Time.timeScale and UserSettings, so they depend on the assembly running tests one at a
 * time.
 */
using System.Linq;
using Game.Gameplay;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The options, the success, the zones and effects, and the audio check.
    /// </summary>
    public class EndJobTests
    {
        [Fact]
        public void Options()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            // Pausing shows the default slider values and stops time by setting timeScale to 0.
            session.Do("tap ButtonPause");
            Assert.Contains("SliderMusicVolume: 0.5 (0..1)", session.Screen);
            Assert.Contains("SliderSensitivity: 90 (10..180)", session.Screen);
            Assert.Equal(0.0f, Time.timeScale);

            // Music volume takes effect and is stored during the slide itself, without leaving the
            // view.
            session.Do("slide SliderMusicVolume 0.2");
            Assert.Equal(0.2f, session.Director.AudioManager.Music.volume);
            Assert.Equal(0.2f, UserSettings.GetMusiVolume());
            // Sensitivity behaves differently from volume: it is still 90 after the slide and is
            // only stored as 45 once ButtonBack leaves the view.
            session.Do("slide SliderSensitivity 45");
            Assert.Equal(90.0f, UserSettings.GetLookSensitivity(EControlType.Touch));
            session.Do("tap ButtonBack");
            Assert.Equal(45.0f, UserSettings.GetLookSensitivity(EControlType.Touch));
            Assert.Equal(1.0f, Time.timeScale);
            // Here one second of full look input to the side is expected to turn the player by the
            // stored sensitivity, 45 degrees, compared to whole degrees.
            session.Do("look 1 0 1");
            Assert.Equal(45.0f, session.Player.transform.eulerAngles.y, 0);

            // Exit from the pause view needs the half-second wait before the main menu's StartView
            // is printed.
            session.Do("tap ButtonPause", "tap ButtonExit", "wait 0.5");
            Assert.Contains("StartView", session.Screen);
        }

        [Fact]
        public void Success()
        {
            var session = new GameSession(1).StartLevel(EDifficulty.Easy);
            // The ButtonUse at the second stop ends the round, so the checks below read the
            // success view.
            session.Do("move 0 1 1", "wait 0.2", "tap ButtonTake", "move -1 0 4", "wait 0.2", "tap ButtonUse");

            // Lines strips carriage returns, so the expected texts that span several lines can use
            // plain \n.
            string view = session.Lines();
            Assert.Contains("GameSuccessView\n  TextTitle: Well done! The wishes came true.", view);
            Assert.Contains("Trophy1: on\n  Trophy2: on\n  Trophy3: on", view);
            Assert.Contains("SecretRoomFound: off", view);
            // The round ran 5.9 s: the last 0.5 s of the start's wait, the commands' 5.4 s and two frames.
            Assert.Contains("TextPlayTime: 0 mins 5 sec", view);

            // Tapping the view's control named Button leads back to the main menu after half a
            // second.
            session.Do("tap Button", "wait 0.5");
            Assert.Contains("StartView", session.Screen);

            // Finished on the second attempt, after a catch: one trophy fewer.
            session.StartLevel(EDifficulty.Practice).Do("move 0.1 1 5.5");
            Assert.True(session.Until(() => session.Director.IsGameRunning && session.Director.Attempt == 2, 20.0f));
            session.Do("move 0 1 2", "wait 0.2", "tap ButtonTake", "move -1 0 4", "wait 0.2", "tap ButtonUse");
            // After finishing on the second attempt, Trophy3 is off while Trophy2 stays on.
            Assert.Contains("Trophy2: on\n  Trophy3: off", session.Lines());
        }

        [Fact]
        public void ZonesAndEffects()
        {
            var session = new GameSession(1).StartLevel(EDifficulty.Easy);
            Player player = session.Player;
            // Easy starts with no guards and without the tree. The Normal session at the end shows
            // that the tree appears there.
            Assert.Empty(session.Director.Enemies);
            Assert.Null(EngineHost.FindActive("ChristmasTree"));
            // Six spawn effects exist and are all inactive once the round is running.
            Assert.Equal(6, Effects("EffectSpawn").Length);
            Assert.All(Effects("EffectSpawn"), e => Assert.False(e.gameObject.activeSelf));

            session.Do("move 0 1 1", "wait 0.2", "tap ButtonTake");
            // Single fails unless taking the scarf activated exactly one money effect.
            GameplayEffect money = Effects("EffectMoney").Single(e => e.gameObject.activeSelf);
            session.Do("wait 2");
            Assert.False(money.gameObject.activeSelf);
            session.Do("move 1 0 1", "wait 0.2", "tap ButtonTake");
            // After 2 s the effect has gone inactive, and the next take reuses the same object, so
            // money effects are pooled rather than created anew.
            Assert.Same(money, Effects("EffectMoney").Single(e => e.gameObject.activeSelf));

            session.Do("move 1 0 3", "move 0 -1 3");
            Assert.Equal(20.0f, player.Position.x, 1);

            var body = Object.FindObjectOfType<HangingBody>().GetComponent<Animator>();
            session.Do("move -1 0 2", "move 0 -1 1.5");
            Assert.True(body.GetBool("idle"));
            session.Do("move 0 1 1.5");
            Assert.False(body.GetBool("idle"));

            session.Do("move -1 0 2", "move 0 -1 1", "wait 5");
            // After a five-second wait in this zone the player is parented to the Escalator and
            // carried below z -8.
            Assert.Equal("Escalator", player.transform.parent.name);
            Assert.True(player.Position.z < -8.0f);

            // A fresh session resets the singletons, so Normal here starts cleanly after the Easy
            // round above.
            new GameSession().StartLevel(EDifficulty.Normal);
            Assert.NotNull(EngineHost.FindActive("ChristmasTree"));
        }

        [Fact]
        public void AudioCheck()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);

            // Do returns only what key A printed, so the audio listing is checked on its own.
            string said = session.Do("key A");

            Assert.Contains("Music is playing Music", said);
            Assert.Contains("TeleportZone is playing TeleportHum", said);
            Assert.DoesNotContain("Footsteps", said);
            // TrimEnd drops the trailing line end, so the closing row of dashes can be matched as
            // the last text.
            Assert.EndsWith("---------------------------", said.TrimEnd());
        }

        private static GameplayEffect[] Effects(string name)
        {
            // The true argument includes inactive children, which the pooled effects are while
            // idle. StartsWith also matches copies whose names carry a suffix.
            return Object.FindObjectOfType<EffectManager>().GetComponentsInChildren<GameplayEffect>(true)
                .Where(e => e.name.StartsWith(name)).ToArray();
        }
    }
}
