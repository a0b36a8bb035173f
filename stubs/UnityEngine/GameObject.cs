// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal Engine.SceneData m_Scene;   // set on root objects only
        bool m_ActiveSelf = true;

        public GameObject(string name)
        {
            m_Name = name ?? string.Empty;
            m_Transform = new Transform();
            Attach(m_Transform);
            Engine.AddRoot(this, Engine.TargetScene);
        }

        internal GameObject(string name, Transform transform, Engine.SceneData scene)
        {
            m_Name = name;
            m_Transform = transform;
            Attach(transform);
            if (scene != null)
                Engine.AddRoot(this, scene);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.Register(c);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return m_Transform; } }
        /// <summary>
        /// Any string, null included, is accepted as a tag here, while Unity refuses to set a tag
        /// that is not defined in the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored as the layer here; Unity only accepts layers in the range 0 to 31 and
        /// reports an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                var parent = m_Transform.m_Parent;
                return m_ActiveSelf && (parent == null || parent.m_GameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            m_ActiveSelf = value;
            Engine.SyncTree(this);
        }

        internal void SetActiveNoSync(bool value) { m_ActiveSelf = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (!req.m_Type.IsAbstract && GetComponent(req.m_Type) == null)
                    AddComponent(req.m_Type);
            // Every UIBehaviour gets its Transform swapped for a RectTransform here, EventSystem
            // included, whereas in Unity only components that require a RectTransform cause that
            // swap.
            if (componentType == typeof(RectTransform) || typeof(EventSystems.UIBehaviour).IsAssignableFrom(componentType))
                EnsureRectTransform();
            if (componentType == typeof(RectTransform))
                return m_Transform;
            var c = (Component)Activator.CreateInstance(componentType);
            Attach(c);
            Engine.SyncComponent(c);
            return c;
        }

        void EnsureRectTransform()
        {
            var old = m_Transform;
            if (old is RectTransform)
                return;
            var rt = new RectTransform();
            rt.CopyFrom(old);
            rt.m_GameObject = this;
            m_Components[m_Components.IndexOf(old)] = rt;
            m_Transform = rt;
            old.m_Destroyed = true;
            Engine.Register(rt);
        }

        internal Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components)
                if (c is T)
                    return (T)(object)c;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T)
                    list.Add((T)(object)c);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy)
                    continue;
                var c = t.m_GameObject.GetComponent<T>();
                if (c != null)
                    return c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive, false);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            CollectInChildren(result, includeInactive, false);
        }

        // Self first, then the children depth-first in sibling order.
        internal bool CollectInChildren<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
                return false;
            foreach (var c in m_Components)
            {
                if (c is T)
                {
                    list.Add((T)(object)c);
                    if (firstOnly)
                        return true;
                }
            }
            foreach (var child in m_Transform.m_Children)
                if (child.m_GameObject.CollectInChildren(list, includeInactive, firstOnly) && firstOnly)
                    return true;
            return false;
        }
    }
}
