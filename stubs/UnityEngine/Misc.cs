// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    /// <summary>Logs one line each to standard output ("Error: " / "Warning: " before those kinds).</summary>
    public static class Debug
    {
        internal static void Write(string prefix, object message)
        {
            Console.Out.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write(string.Empty, message); }
        /// <summary>
        /// The context is ignored; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Write(string.Empty, message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Empty, string.Format(format, args)); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { Write("Error: ", exception); }
        /// <summary>
        /// Does nothing here; Unity pauses the editor when running in the editor.
        /// </summary>
        public static void Break() { }
    }

    /// <summary>The language the game names, with Unity's value.</summary>
    public enum SystemLanguage { English = 10 }

    public static class Application
    {
        /// <summary>
        /// A fixed value here; Unity returns the identifier set in the project's player settings.
        /// </summary>
        public static string identifier { get { return "com.game.stealth"; } }
        /// <summary>
        /// Always English here; Unity reports the operating system's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>
        /// Only logs the address; Unity opens it in the default browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Write(string.Empty, "OpenURL: " + url); }
    }

    public static class Time
    {
        internal static double s_Time, s_LevelLoadTime;
        internal static int s_FrameCount;
        static float s_TimeScale = 1f;

        internal static void Reset()
        {
            s_Time = s_LevelLoadTime = 0.0;
            s_FrameCount = 0;
            s_TimeScale = 1f;
        }

        public static float deltaTime { get { return EngineHost.FrameTime * s_TimeScale; } }
        public static float unscaledDeltaTime { get { return EngineHost.FrameTime; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = Math.Max(0f, value); }
        }
    }

    /// <summary>Kept in memory; Save writes them to the file they were loaded from (EngineHost.LoadPrefs), one key a line.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static string s_File;

        internal static void Load(string file)
        {
            s_Values.Clear();
            s_File = file;
            if (file == null || !File.Exists(file))
                return;
            foreach (var line in File.ReadAllLines(file))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3)
                    continue;
                if (parts[1] == "int")
                    s_Values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else
                    s_Values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object value;
            return s_Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { s_Values[key] = value; }
        public static void SetFloat(string key, float value) { s_Values[key] = value; }

        public static void Save()
        {
            // Nothing is written until Load got a file path; Unity saves to its own platform
            // storage.
            if (s_File == null)
                return;
            var lines = new List<string>();
            foreach (var pair in s_Values)
                lines.Add(pair.Key + (pair.Value is int ? "\tint\t" : "\tfloat\t") + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(s_File)));
            File.WriteAllLines(s_File, lines);
        }
    }

    public class TextAsset : Object
    {
        readonly string m_Text;

        public TextAsset(string text) { m_Text = text ?? string.Empty; }

        public string text { get { return m_Text; } }
    }

    public static class Resources
    {
        static readonly string[] s_TextExtensions = { ".txt", ".csv", ".json", ".bytes" };

        public static T Load<T>(string path) where T : Object
        {
            Object asset;
            if (Engine.s_Assets.TryGetValue(path, out asset))
                return asset as T;
            // Other types come only from Engine.s_Assets; Unity loads any asset type from
            // Resources folders.
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object))
                return null;
            foreach (var extension in s_TextExtensions)
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } as T;
            }
            return null;
        }
    }

    /// <summary>Editor drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static Matrix4x4 matrix { get; set; }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        /// <summary>
        /// Layer names are fixed here; Unity reads them from the project's tag and layer settings.
        /// </summary>
        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            s_Names[8] = "Player";
            s_Names[9] = "Enemy";
            s_Names[10] = "Interaction";
            s_Names[11] = "Pickup";
            s_Names[12] = "Interactive";
        }

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                    mask |= 1 << layer;
            }
            return mask;
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] float m_FieldOfView = 60f;

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }

        /// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in Engine.LiveComponents())
                {
                    var camera = c as Camera;
                    if (camera != null && camera.m_EnabledState && camera.CompareTag("MainCamera"))
                        return camera;
                }
                return null;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1f;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
    }

    public sealed class ParticleSystem : Component
    {
        /// <summary>
        /// Both do nothing here; Unity starts and stops emission.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    /// <summary>A blank texture, only handed to Sprite.Create.</summary>
    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { }
    }

    /// <summary>An opaque image asset.</summary>
    public sealed class Sprite : Object
    {
        Sprite() { }

        /// <summary>
        /// The texture, rect and pivot are ignored; Unity builds the sprite from that region of the
        /// texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }
}
