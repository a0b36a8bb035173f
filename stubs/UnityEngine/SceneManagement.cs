// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal float m_Progress;
        internal bool m_IsDone;

        internal AsyncOperation() { }

        /// <summary>Stays at 0.9 while activation is held back; isDone only after the scene is activated.</summary>
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly Engine.SceneData m_Data;

        internal Scene(Engine.SceneData data) { m_Data = data; }

        public string name { get { return m_Data == null ? null : m_Data.Name; } }
        public GameObject[] GetRootGameObjects() { return m_Data == null ? new GameObject[0] : m_Data.Roots.ToArray(); }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.s_Loaded.Count; } }

        public static Scene GetActiveScene() { return new Scene(Engine.s_Active); }

        public static Scene GetSceneAt(int index) { return new Scene(Engine.s_Loaded[index]); }

        /// <summary>Single mode: the scene replaces the loaded ones at the start of the next frame.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Check(sceneName))
                Engine.LoadScene(sceneName, null);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            if (!Check(sceneName))
                return null;
            var op = new AsyncOperation();
            Engine.LoadScene(sceneName, op);
            return op;
        }

        static bool Check(string sceneName)
        {
            if (sceneName != null && Engine.s_SceneBuilders.ContainsKey(sceneName))
                return true;
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
            return false;
        }
    }
}
