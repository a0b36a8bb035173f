// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    /// <summary>The engine's state: scenes, components, lifecycle messages, Instantiate and the frame loop.</summary>
    internal static class Engine
    {
        internal sealed class SceneData
        {
            public readonly string Name;
            public readonly List<GameObject> Roots = new List<GameObject>();
            public bool Live;    // objects run (messages, physics)

            public SceneData(string name, bool live) { Name = name; Live = live; }
        }

        internal sealed class PendingLoad
        {
            public string Name;
            public AsyncOperation Operation;
        }

        internal enum Msg { Awake, Start, Update, LateUpdate, OnDisable, OnDestroy, OnTriggerEnter, OnTriggerStay, OnTriggerExit }

        static readonly int s_MsgCount = Enum.GetValues(typeof(Msg)).Length;
        static readonly Dictionary<Type, MethodInfo[]> s_Messages = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> s_SerializedFields = new Dictionary<Type, FieldInfo[]>();

        internal static readonly Dictionary<string, Action> s_SceneBuilders = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        internal static readonly List<Component> s_All = new List<Component>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static SceneData s_Active, s_DontDestroy, s_Prefabs, s_BuildTarget;
        internal static PendingLoad s_PendingLoad;

        static Engine() { Reset(); }

        internal static void Reset()
        {
            foreach (var scene in s_Loaded)
                scene.Live = false;
            if (s_DontDestroy != null)
                s_DontDestroy.Live = false;
            s_SceneBuilders.Clear();
            s_Assets.Clear();
            s_Loaded.Clear();
            s_All.Clear();
            s_Colliders.Clear();
            s_Active = new SceneData(string.Empty, true);
            s_Loaded.Add(s_Active);
            s_DontDestroy = new SceneData("DontDestroyOnLoad", true);
            s_Prefabs = new SceneData("Prefabs", false);
            s_BuildTarget = null;
            s_PendingLoad = null;
            Coroutine.s_Active.Clear();
            Physics.ResetState();
        }

        internal static SceneData TargetScene { get { return s_BuildTarget ?? s_Active; } }

        #region hierarchy bookkeeping

        internal static void Register(Component c)
        {
            s_All.Add(c);
            var collider = c as Collider;
            if (collider != null)
                s_Colliders.Add(collider);
        }

        internal static void AddRoot(GameObject go, SceneData scene)
        {
            go.m_Scene = scene;
            scene.Roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            if (go.m_Scene != null)
                go.m_Scene.Roots.Remove(go);
            go.m_Scene = null;
        }

        internal static void MoveRootLast(GameObject go)
        {
            var scene = go.m_Scene;
            RemoveRoot(go);
            if (scene != null)
                AddRoot(go, scene);
        }

        internal static SceneData SceneOf(GameObject go) { return go.m_Transform.root.m_GameObject.m_Scene; }

        internal static bool IsLive(GameObject go)
        {
            if (go.m_Destroyed || !go.activeInHierarchy)
                return false;
            var scene = SceneOf(go);
            return scene != null && scene.Live;
        }

        /// <summary>Components of active objects in the loaded scenes (DontDestroyOnLoad included).</summary>
        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (var c in s_All.ToArray())
                if (!c.m_Destroyed && IsLive(c.m_GameObject))
                    yield return c;
        }

        internal static IEnumerable<SceneData> ShownScenes()
        {
            foreach (var scene in s_Loaded)
                yield return scene;
            yield return s_DontDestroy;
        }

        #endregion

        #region lifecycle

        static MethodInfo[] MessagesOf(Type type)
        {
            MethodInfo[] methods;
            if (s_Messages.TryGetValue(type, out methods))
                return methods;
            methods = new MethodInfo[s_MsgCount];
            for (int i = 0; i < s_MsgCount; i++)
            {
                string name = ((Msg)i).ToString();
                bool withCollider = i >= (int)Msg.OnTriggerEnter;
                for (var t = type; methods[i] == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (m.Name != name || m.IsGenericMethodDefinition)
                            continue;
                        var ps = m.GetParameters();
                        if (withCollider ? ps.Length == 1 && ps[0].ParameterType == typeof(Collider) : ps.Length == 0)
                        {
                            methods[i] = m;
                            break;
                        }
                    }
                }
            }
            s_Messages[type] = methods;
            return methods;
        }

        internal static void Send(Component c, Msg msg, object arg = null)
        {
            if (!(c is MonoBehaviour))
                return;
            var m = MessagesOf(c.GetType())[(int)msg];
            if (m == null)
                return;
            try
            {
                // In this stub, a message method of any kind that returns an IEnumerator is
                // started as a coroutine, Awake and Update included; Unity does this only for some
                // messages such as Start and reports an error for a coroutine Awake or Update.
                var result = m.Invoke(c, arg == null ? null : new[] { arg });
                var routine = result as System.Collections.IEnumerator;
                if (routine != null)
                    ((MonoBehaviour)c).StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>Brings every component of the hierarchy in line with its active state (Awake, enable, OnDisable).</summary>
        internal static void SyncTree(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            foreach (var c in go.m_Components.ToArray())
                SyncComponent(c);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                SyncTree(child.m_GameObject);
        }

        internal static void SyncComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            var go = c.m_GameObject;
            if (!IsLive(go))
            {
                if (c.m_EnabledState)
                    Disable(c);
                Coroutine.StopAll(c);
                return;
            }
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, Msg.Awake);
                if (c.m_Destroyed || !IsLive(go))
                    return;
            }
            bool wanted = c.IsEnabledFlag;
            if (wanted && !c.m_EnabledState)
            {
                c.m_EnabledState = true;
                c.EngineEnable();
            }
            else if (!wanted && c.m_EnabledState)
            {
                Disable(c);
            }
        }

        static void Disable(Component c)
        {
            c.m_EnabledState = false;
            Send(c, Msg.OnDisable);
            c.EngineDisable();
        }

        /// <summary>
        /// This Destroy takes effect at once: OnDisable and OnDestroy run during the call and the
        /// object counts as destroyed right away, whereas Unity's Object.Destroy delays destruction
        /// until the end of the current frame.
        /// </summary>
        internal static void Destroy(GameObject go)
        {
            if (go.m_Destroyed)
                return;
            if (go.m_Transform.m_Parent != null)
                go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
            else
                RemoveRoot(go);
            DestroyTree(go);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray())
                DestroyComponent(c);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            if (c.m_EnabledState)
                Disable(c);
            if (c.m_Awoken)
                Send(c, Msg.OnDestroy);
            Coroutine.StopAll(c);
            c.m_Destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject;
            if (go == null && target is Component)
                go = ((Component)target).m_GameObject;
            if (go == null || go.m_Destroyed)
                return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_Scene == s_Prefabs)
                return;
            RemoveRoot(go);
            AddRoot(go, s_DontDestroy);
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool hasParent, bool worldPositionStays)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            var source = original as GameObject;
            if (source == null && original is Component)
                source = ((Component)original).m_GameObject;
            if (source == null)
            {
                var copy = (Object)CreateInstance(original.GetType());
                CopyFields(original, copy, map, 0);
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var pairs = new List<KeyValuePair<Object, Object>>();
            var root = CloneTree(source, map, pairs);
            foreach (var pair in pairs)
                CopyFields(pair.Key, pair.Value, map, 0);
            root.m_Name = source.m_Name + "(Clone)";
            var rt = root.m_Transform;
            var st = source.m_Transform;
            if (hasParent && parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (worldPositionStays)
                {
                    rt.position = st.position;
                    rt.rotation = st.rotation;
                }
            }
            else
            {
                rt.localPosition = st.position;
                rt.localRotation = st.rotation;
                AddRoot(root, TargetScene);
            }
            SyncTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Object, Object>> pairs)
        {
            var transform = (Transform)CreateInstance(source.m_Transform.GetType());
            var clone = new GameObject(source.m_Name, transform, null);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.SetActiveNoSync(source.activeSelf);
            map[source] = clone;
            map[source.m_Transform] = transform;
            pairs.Add(new KeyValuePair<Object, Object>(source.m_Transform, transform));
            foreach (var c in source.m_Components)
            {
                if (c == source.m_Transform || c.m_Destroyed)
                    continue;
                var copy = (Component)CreateInstance(c.GetType());
                clone.Attach(copy);
                map[c] = copy;
                pairs.Add(new KeyValuePair<Object, Object>(c, copy));
            }
            foreach (var child in source.m_Transform.m_Children)
            {
                var childClone = CloneTree(child.m_GameObject, map, pairs);
                childClone.m_Transform.m_Parent = transform;
                transform.m_Children.Add(childClone.m_Transform);
            }
            return clone;
        }

        static object CreateInstance(Type type)
        {
            try
            {
                return Activator.CreateInstance(type, true);
            }
            catch (MissingMethodException)
            {
                return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_SerializedFields.TryGetValue(type, out fields))
                return fields;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializable(f.FieldType))
                        continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        list.Add(f);
                }
            }
            fields = list.ToArray();
            s_SerializedFields[type] = fields;
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializable(t.GetGenericArguments()[0]);
            if (t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer)
                return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in SerializedFields(source.GetType()))
                f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            if (value == null)
                return null;
            var unityObject = value as Object;
            if (!ReferenceEquals(unityObject, null))
            {
                Object mapped;
                return map.TryGetValue(unityObject, out mapped) ? mapped : unityObject;
            }
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
                return value;
            if (depth >= 10)
                return null;
            var array = value as Array;
            if (array != null)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var item in (System.Collections.IList)value)
                    copy.Add(CopyValue(item, map, depth + 1));
                return copy;
            }
            if (type.IsValueType && type.Assembly == typeof(Engine).Assembly)
                return value;
            var clone = CreateInstance(type);
            CopyFields(value, clone, map, depth + 1);
            return clone;
        }

        #endregion

        #region frames and scenes

        internal static void LoadScene(string name, AsyncOperation operation)
        {
            s_PendingLoad = new PendingLoad { Name = name, Operation = operation };
        }

        static void ProcessPendingLoad()
        {
            var pending = s_PendingLoad;
            if (pending == null)
                return;
            var op = pending.Operation;
            if (op != null)
            {
                // In this stub, async progress does not follow real loading: it rises by a fixed
                // 0.3 on each Step, capped at 0.9. With activation allowed it reads 0.3, then 0.6,
                // then 0.9 on the third Step, when the scene is built in that same Step and
                // progress jumps to 1 with isDone set.
                op.m_Progress = Math.Min(0.9f, op.m_Progress + 0.3f);
                if (op.m_Progress < 0.9f || !op.allowSceneActivation)
                    return;
            }
            s_PendingLoad = null;
            LoadNow(pending.Name);
            if (op != null)
            {
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
        }

        static void LoadNow(string name)
        {
            Action build;
            if (!s_SceneBuilders.TryGetValue(name, out build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var old in s_Loaded.ToArray())
                Unload(old);
            var scene = new SceneData(name, false);
            s_Loaded.Add(scene);
            s_Active = scene;
            var previous = s_BuildTarget;
            s_BuildTarget = scene;
            try
            {
                build();
            }
            finally
            {
                s_BuildTarget = previous;
            }
            Time.s_LevelLoadTime = Time.s_Time;
            scene.Live = true;
            foreach (var root in scene.Roots.ToArray())
                SyncTree(root);
        }

        static void Unload(SceneData scene)
        {
            s_Loaded.Remove(scene);
            foreach (var root in scene.Roots.ToArray())
                DestroyTree(root);
            scene.Roots.Clear();
            scene.Live = false;
        }

        internal static void Step()
        {
            Time.s_FrameCount++;
            Input.BeginFrame();
            s_All.RemoveAll(c => c.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            ProcessPendingLoad();

            foreach (var c in s_All.ToArray())
            {
                if (c.m_EnabledState && !c.m_Started && !c.m_Destroyed && c is MonoBehaviour)
                {
                    c.m_Started = true;
                    Send(c, Msg.Start);
                }
            }
            Physics.UpdateTriggers();
            RunStarted(Msg.Update);
            Coroutine.ResumeAll();
            foreach (var c in s_All.ToArray())
                if (c.m_EnabledState && !c.m_Destroyed)
                    c.EngineTick();
            RunStarted(Msg.LateUpdate);
            Time.s_Time += Time.deltaTime;
        }

        static void RunStarted(Msg msg)
        {
            foreach (var c in s_All.ToArray())
                if (c.m_EnabledState && c.m_Started && !c.m_Destroyed && c is MonoBehaviour)
                    Send(c, msg);
        }

        #endregion
    }
}
