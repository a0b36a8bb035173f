using System;
using UnityEngine;

namespace Game.Tests.Jobs
{
    /// <summary>
    /// What the job tests type besides the host's commands.
    /// </summary>
    internal static class Play
    {
        /// <summary>
        /// Lets time pass a tenth of a second at a time until the condition holds, for at most the
        /// given seconds; answers whether it came to hold.
        /// </summary>
        public static bool Until(this GameSession session, Func<bool> condition, float seconds)
        {
            for (float time = 0.0f; time < seconds; time += 0.1f)
            {
                if (condition())
                {
                    return true;
                }
                session.Do("wait 0.1");
            }
            return condition();
        }

        /// <summary>
        /// The screen shows the text (a line of the host's print-out).
        /// </summary>
        public static Func<bool> Shows(this GameSession session, string text)
        {
            return () => session.Screen.Contains(text);
        }

        /// <summary>
        /// The screen's print-out with plain line ends, for texts of several lines.
        /// </summary>
        public static string Lines(this GameSession session)
        {
            return session.Screen.Replace("\r", string.Empty);
        }

        /// <summary>
        /// The distance on the floor, heights left out.
        /// </summary>
        public static float Flat(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a.To2D(), b.To2D());
        }
    }
}
