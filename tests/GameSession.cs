using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;
using Game.Gameplay;
using Game.Host;
using Game.Marketing;
using Game.Settings;

namespace Game.Tests
{
    /// <summary>
    /// The game as the host runs it: a fresh start of the content with typed commands, the game's
    /// log kept in Log.
    /// </summary>
    public sealed class GameSession
    {
        public readonly StringWriter Log = new StringWriter();
        private readonly GameHost m_Host;

        public GameSession(int seed = 1)
        {
            // The game's singletons outlive a scene; a session starts them afresh, as a new start would.
            SetStatic(typeof(SettingsManager), "m_Instance", null);
            SetStatic(typeof(InAppPurchaseManager), "m_Instance", null);
            SetStatic(typeof(IAPManager), "s_Instance", null);
            SetStatic(typeof(Messages), "m_Instance", null);
            RateUsManager.CheckRateUsState = false;
            // Prefs stay in memory: each session starts from none and never touches a player's file.
            EngineHost.PrefsFile = null;

            Console.SetOut(Log);
            m_Host = new GameHost(Log);
            m_Host.Start(seed);
        }

        /// <summary>
        /// Runs the commands; answers what they printed, the game's log included.
        /// </summary>
        public string Do(params string[] commands)
        {
            int start = Log.GetStringBuilder().Length;
            foreach (string command in commands)
            {
                m_Host.Execute(command);
            }
            return Log.GetStringBuilder().ToString(start, Log.GetStringBuilder().Length - start);
        }

        public string Screen { get { return GameHost.Screen(); } }

        public GameplayDirector Director { get { return UnityEngine.Object.FindObjectOfType<GameplayDirector>(); } }

        public Player Player { get { return Director.Player; } }

        /// <summary>
        /// From the main menu through the difficulty selection and the loading screen into the
        /// running round.
        /// </summary>
        public GameSession StartLevel(EDifficulty difficulty = EDifficulty.Normal)
        {
            Do("tap ButtonStart", "tap " + difficulty, "tap ButtonStart");
            for (int frame = 0; frame < 300 && EngineHost.FindActive("TextTouchToStart") == null; frame++)
            {
                EngineHost.Step();
            }
            Do("tap TextTouchToStart", "wait 1.5");
            return this;
        }

        private static void SetStatic(Type type, string field, object value)
        {
            type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, value);
        }
    }
}
