// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners only (they are not copied by Instantiate, as in Unity).</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_Listeners = new List<Delegate>();

        public void RemoveAllListeners() { m_Listeners.Clear(); }

        internal Delegate[] Snapshot() { return m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in Snapshot())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Snapshot())
                call(arg0);
        }
    }
}
