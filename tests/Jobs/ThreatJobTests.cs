/*
 * Drives a started level through scripted commands with GameSession.Do and waits on conditions
 * with Until. Each Until call is asserted true, so a test fails when its condition does not hold
 * within the given limit. Enemy AI states are read through State. The tests follow guards through
 * patrol, emote, pursuit, seeking and attack, and follow the life and retry cycle down to game
 * over. They also cover the sweeping camera and alarm zone, the scripted visitor's walk through
 * the shop, and escaping a trap by holding a button.
 */
using System.Linq;
using Game.Content;
using Game.Gameplay;
using Game.Gameplay.AI;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// The guards, being caught, the security, the visitor's script and the traps.
    /// </summary>
    public class ThreatJobTests
    {
        [Fact]
        public void Guards()
        {
            var session = new GameSession(1).StartLevel();
            Enemy patrol = session.Director.Enemies[0];
            Enemy other = session.Director.Enemies[1];
            Assert.Equal("PatrolState", State(patrol));
            // The first guard must leave its patrol on its own within five units of the limit.
            Assert.True(session.Until(() => State(patrol) == "IdleState", 5.0f));
            // Both guards must be emoting at the same moment before the state and emote points are
            // checked. The point names are compared in the fixed order of the first guard, then
            // the second.
            Assert.True(session.Until(() => patrol.Emotes.Duration > 0.0f && other.Emotes.Duration > 0.0f, 10.0f));
            Assert.Equal("EmoteState", State(patrol));
            Assert.Equal(new[] { "EmotePointBench", "EmotePointCoffee" }, new[] { patrol.Emotes.EmotePoint.name, other.Emotes.EmotePoint.name });

            // This walk brings the player into the first guard's sight. Pursuit and the spotted
            // alert must follow.
            session.Do("move 0.1 1 5.5");
            Assert.True(session.Until(() => State(patrol) == "PursuitState", 3.0f));
            Assert.Contains("TextAlert: You have been spotted!", session.Screen);

            // Lost in the cardboard box: sought at the last seen spot, and not caught there.
            session.Do("move -0.3 -0.95 8.4", "key H");
            // Hiding is checked right away. The guards' switch to seeking is then waited on
            // separately.
            Assert.True(session.Player.IsHidden);
            Assert.True(session.Until(() => session.Director.Enemies.All(e => State(e) == "SeekingState"), 1.0f));
            // The spot is taken while the player is hidden, so the guards are measured against the
            // box itself.
            Vector3 spot = session.Player.Position;
            // Every guard, not only the pursuer, must come within 1.5 of the box by the Play.Flat
            // measure.
            Assert.True(session.Until(() => session.Director.Enemies.All(e => Play.Flat(e.Position, spot) < 1.5f), 8.0f));
            // Guards standing next to the box still leave a hidden player free.
            Assert.False(session.Player.IsParalyzed);

            // A second H leaves the box next to the guards. Paralysis, at least one guard in
            // AttackState and the Busted title must follow.
            session.Do("key H");
            Assert.True(session.Until(() => session.Player.IsParalyzed, 10.0f));
            Assert.Contains(session.Director.Enemies, e => State(e) == "AttackState");
            Assert.True(session.Until(session.Shows("TextTitle: Busted!"), 1.0f));
        }

        [Fact]
        public void Caught()
        {
            var session = new GameSession(1).StartLevel();
            GameplayDirector director = session.Director;
            // This alarm zone is the one the walk below steps into, as the Security test also
            // shows.
            var alarm = Object.FindObjectOfType<AttractiveZone>();
            // The attempt count is read before the catch, so the later check is relative to it.
            int attempts = UserSettings.GetAttempts();

            session.Do("move 0 -1 1.5", "move -1 0 6", "move 0 -1 1");
            Assert.True(session.Until(session.Shows("TextTitle: Busted!"), 25.0f));
            Assert.True(alarm.Audio.isPlaying);
            // Lives are still 3 while Busted shows. They drop to 2 only once the Try again title
            // is up.
            Assert.Equal(3, director.Lives);
            Assert.True(session.Until(session.Shows("TextTitle: Try again..."), 4.0f));
            Assert.Equal(2, director.Lives);
            Assert.Equal(attempts + 1, UserSettings.GetAttempts());
            Assert.True(session.Until(() => director.IsGameRunning, 3.0f));
            // After the retry, the player is back at (0, 1, -2) and each guard is within 0.5 of
            // its spawn point. The alarm is silent again.
            Assert.Equal(new Vector3(0.0f, 1.0f, -2.0f), session.Player.Position);
            Assert.All(director.Enemies, e => Assert.InRange(Play.Flat(e.Position, e.SpawnPoint.Position), 0.0f, 0.5f));
            Assert.False(alarm.Audio.isPlaying);
            // Two lines of the screen dump hold a filled image, the same count as the two lives
            // left.
            Assert.Equal(2, session.Screen.Split('\n').Count(line => line.Contains("(ImageFilled)")));

            // Each pass walks into view and waits for Lives to drop below the pass number. For
            // life 2 it waits for 1, and for life 1 it waits for 0.
            for (int life = 2; life > 0; life--)
            {
                session.Do("move 0.1 1 6.5");
                Assert.True(session.Until(() => director.Lives < life, 15.0f));
            }
            Assert.True(session.Until(session.Shows("TextTitle: Game over"), 2.0f));
            // The Button tap on the game over screen must lead back to the StartView.
            session.Do("tap Button", "wait 0.5");
            Assert.Contains("StartView", session.Screen);
        }

        [Fact]
        public void Security()
        {
            var session = new GameSession(1).StartLevel();
            var camera = Object.FindObjectOfType<SecurityCamera>();
            var zone = Object.FindObjectOfType<AttractiveZone>();
            // The child named Rotator carries the camera's facing, so its forward vector is what
            // turns.
            Transform rotator = camera.GetComponentInChildren<Transform>("Rotator");
            Vector3 sweep = rotator.forward;
            // The forward vector changes over two seconds with no player near, so the camera
            // sweeps on its own.
            session.Do("wait 2");
            Assert.NotEqual(sweep, rotator.forward);

            // This is the same walk as in Caught. It ends inside the alarm zone, which raises the
            // alarm at once and sends every guard seeking.
            session.Do("move 0 -1 1.5", "move -1 0 6", "move 0 -1 1");
            Assert.True(zone.IsAlarm);
            Assert.True(zone.Audio.isPlaying);
            Assert.True(session.Until(() => session.Director.Enemies.All(e => State(e) == "SeekingState"), 1.0f));

            // The further step puts the player in the camera's view. The siren must play and the
            // rotator must point within 10 degrees of the player.
            session.Do("move -1 0 2", "wait 1");
            AudioSource siren = camera.GetComponent<AudioSource>();
            Assert.True(siren.isPlaying);
            Vector3 toPlayer = session.Player.Position - rotator.position;
            Assert.True(Vector3.Angle(rotator.forward, toPlayer) < 10.0f);

            // DisableSecurity is called directly. After a short wait, the notice shows and the
            // camera, the zone and the siren are all off.
            session.Director.DisableSecurity();
            session.Do("wait 0.2");
            Assert.Contains("TextDescription: Cameras and alarms are off for 30 seconds", session.Screen);
            Assert.False(camera.IsActive);
            Assert.False(zone.IsActive);
            Assert.False(siren.isPlaying);
        }

        [Fact]
        public void VisitorScript()
        {
            // Easy difficulty is used here, and the visitor must be active from the start.
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            var visitor = Object.FindObjectOfType<NPC>();
            var door = Object.FindObjectOfType<OpenableInteractiveObject>();
            Assert.True(visitor.gameObject.activeSelf);

            Assert.True(session.Until(() => door.IsOpen, 5.0f));
            // Assert.Equal with precision 0 rounds both values to whole numbers. The visitor
            // therefore stands within about 0.5 of (6, 0, 6) and is not walking once the door is
            // open.
            Assert.Equal(0.0f, Play.Flat(visitor.Position, new Vector3(6.0f, 0.0f, 6.0f)), 0);
            Assert.False(visitor.Animator.GetBool("Walk"));
            // The shop light turns on while the visitor faces +z. The sign goes away, the door
            // shuts, and the visitor deactivates near (6, 0, 10).
            Assert.True(session.Until(() => EngineHost.FindActive("ShopLight") != null, 8.0f));
            Assert.True(visitor.Forward.z > 0.9f);
            Assert.True(session.Until(() => EngineHost.FindActive("ShopSign") == null, 2.0f));
            Assert.True(session.Until(() => !door.IsOpen, 3.0f));
            Assert.True(session.Until(() => !visitor.gameObject.activeSelf, 6.0f));
            Assert.Equal(0.0f, Play.Flat(visitor.Position, new Vector3(6.0f, 0.0f, 10.0f)), 0);
        }

        [Fact]
        public void Traps()
        {
            var session = new GameSession().StartLevel(EDifficulty.Easy);
            // The trap is placed at (0, 0, 2), where the next move puts the player, so the hold
            // prompt appears.
            Trap trap = session.Director.TrapsManager.SpawnTrap(new Vector3(0.0f, 0.0f, 2.0f));
            Assert.True(trap.gameObject.activeSelf);

            session.Do("move 0 1 1");
            Assert.Contains("TextHold: Hold to escape the trap", session.Screen);

            // After one second of holding, the progress reads between 40 and 59 percent. About 1.2
            // more seconds frees the player and hides the trap and the prompt.
            session.Do("press TextHold", "wait 1");
            Assert.Matches(@"Progress: [45]\d %", session.Screen);
            session.Do("wait 1.2");
            Assert.False(trap.IsActive);
            Assert.False(trap.gameObject.activeSelf);
            Assert.DoesNotContain("TextHold", session.Screen);
            // The freed trap object is the one handed back by the next SpawnTrap.
            Assert.Same(trap, session.Director.TrapsManager.SpawnTrap(Vector3.zero));

            // An empty slot in the prefab list is passed over.
            TrapsManager traps = session.Director.TrapsManager.Set("m_Prefabs", new[] { null, GameAssets.TrapPrefab });
            // Initialize runs again after the prefab list is replaced. SpawnTrap must then still
            // give a trap from the non-empty slot.
            traps.Initialize(session.Director);
            Assert.NotNull(traps.SpawnTrap(Vector3.zero));
        }

        /// <summary>
        /// Keeps only the text after the last dot of the current state's name, so a name like
        /// "AI.PatrolState" reads "PatrolState". A name without dots comes back whole.
        /// </summary>
        private static string State(Enemy enemy)
        {
            return enemy.GetComponent<AIStateMachine>().CurrentState.Split('.').Last();
        }
    }
}
