// Stand-in for the Unity engine (UnityEngine): the host API that does Unity's part (content, frames, input, pointer).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;

namespace UnityEngine.StandIn
{
    /// <summary>What the host program and the tests use to run the game on the stand-in (not Unity API).</summary>
    public static class EngineHost
    {
        public const float FrameTime = 1f / 30f;

        public static void RegisterScene(string name, Action build) { Engine.s_SceneBuilders[name] = build; }

        public static void RegisterAsset(string path, Object asset) { Engine.s_Assets[path] = asset; }

        public static void BuildPrefabs(Action build)
        {
            var previous = Engine.s_BuildTarget;
            Engine.s_BuildTarget = Engine.s_Prefabs;
            try
            {
                build();
            }
            finally
            {
                Engine.s_BuildTarget = previous;
            }
        }

        /// <summary>Where PlayerPrefs.Save writes and LoadPrefs reads back, per user; null keeps them in memory only.</summary>
        public static string PrefsFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify),
            Application.identifier, "PlayerPrefs.txt");

        /// <summary>The prefs saved in PrefsFile last; from now on PlayerPrefs.Save writes there.</summary>
        public static void LoadPrefs() { PlayerPrefs.Load(PrefsFile); }

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Load(null);
            EventSystem.current = null;
            Random.InitState(0);
            Cursor.lockState = CursorLockMode.None;
        }

        public static void Step() { Engine.Step(); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1E-04);
            for (int i = 0; i < frames; i++)
                Step();
        }

        public static void PressKey(KeyCode key) { Input.s_PendingKeys.Add(key); }

        public static void PressButton(string name) { Input.s_PendingButtons.Add(name); }

        public static void SetAxis(string name, float value) { Input.s_Axes[name] = value; }

        public static bool Click(string name)
        {
            return Dispatch<IPointerClickHandler>(name, (h, e) => h.OnPointerClick(e));
        }

        public static bool PointerDown(string name)
        {
            return Dispatch<IPointerDownHandler>(name, (h, e) => h.OnPointerDown(e));
        }

        public static bool PointerUp(string name)
        {
            return Dispatch<IPointerUpHandler>(name, (h, e) => h.OnPointerUp(e));
        }

        /// <summary>The active object of that name in the loaded scenes; the last in hierarchy order when several match.</summary>
        public static GameObject FindActive(string name)
        {
            GameObject found = null;
            foreach (var root in RootObjects)
                FindLast(root, name, ref found);
            return found;
        }

        static void FindLast(GameObject go, string name, ref GameObject found)
        {
            if (!go.activeInHierarchy)
                return;
            if (go.name == name)
                found = go;
            foreach (var child in go.m_Transform.m_Children)
                FindLast(child.m_GameObject, name, ref found);
        }

        /// <summary>The nearest object (it or a parent) with an active and enabled handler gets the event on all its handlers.</summary>
        static bool Dispatch<T>(string name, Action<T, PointerEventData> send) where T : class
        {
            var go = FindActive(name);
            for (var t = go == null ? null : go.m_Transform; t != null; t = t.m_Parent)
            {
                var handlers = new List<T>();
                foreach (var c in t.m_GameObject.m_Components)
                {
                    var behaviour = c as Behaviour;
                    if (c is T && (behaviour == null || behaviour.isActiveAndEnabled))
                        handlers.Add(c as T);
                }
                if (handlers.Count == 0)
                    continue;
                var data = new PointerEventData(EventSystem.current);
                foreach (var handler in handlers)
                {
                    try
                    {
                        send(handler, data);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>The root objects of the loaded scenes, then those kept with DontDestroyOnLoad.</summary>
        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (var scene in Engine.ShownScenes())
                    roots.AddRange(scene.Roots);
                return roots;
            }
        }
    }
}
