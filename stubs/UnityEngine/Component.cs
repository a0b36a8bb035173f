// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken;        // Awake has run
        internal bool m_EnabledState;  // OnEnable has run and OnDisable not since
        internal bool m_Started;       // Start has run

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject.m_Transform; } }

        internal override string GetName() { return m_GameObject.m_Name; }
        internal override void SetName(string value) { m_GameObject.m_Name = value ?? string.Empty; }

        /// <summary>Whether this component counts as enabled (Behaviour.enabled, Collider.enabled).</summary>
        internal virtual bool IsEnabledFlag { get { return true; } }
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
        /// <summary>Per-frame work of built-in components (movement, fades); runs after coroutines.</summary>
        internal virtual void EngineTick() { }

        /// <summary>
        /// Here an undefined tag simply compares unequal and gives false, whereas Unity reports an
        /// error for a tag that is not defined in the project.
        /// </summary>
        public bool CompareTag(string tag) { return m_GameObject.tag == tag; }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result) { m_GameObject.GetComponentsInChildren(includeInactive, result); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                Engine.SyncComponent(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject.activeInHierarchy; } }

        internal override bool IsEnabledFlag { get { return m_Enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_Coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.Stop();
        }
    }
}
