// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>The keys the game reads, with Unity's values.</summary>
    public enum KeyCode { Tab = 9, Return = 13, Space = 32, A = 97, H = 104, I = 105, O = 111, LeftShift = 304, LeftControl = 306 }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
    }

    /// <summary>Keys and buttons go down for one frame and up in the next; axes are held as set by the host.</summary>
    public static class Input
    {
        internal static HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        internal static HashSet<string> s_PendingButtons = new HashSet<string>();
        static HashSet<string> s_ButtonsDown = new HashSet<string>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        internal static void Reset()
        {
            s_PendingKeys = new HashSet<KeyCode>();
            s_KeysDown = new HashSet<KeyCode>();
            s_KeysUp = new HashSet<KeyCode>();
            s_PendingButtons = new HashSet<string>();
            s_ButtonsDown = new HashSet<string>();
            s_Axes.Clear();
        }

        internal static void BeginFrame()
        {
            s_KeysUp = s_KeysDown;
            s_KeysDown = s_PendingKeys;
            s_PendingKeys = new HashSet<KeyCode>();
            s_ButtonsDown = s_PendingButtons;
            s_PendingButtons = new HashSet<string>();
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static bool GetButtonDown(string buttonName) { return s_ButtonsDown.Contains(buttonName); }
    }
}
