// Stand-in for the Unity engine (UnityEngine): plain .NET replacement so the game's scripts run without Unity.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators run to completion first).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> s_Active = new List<Coroutine>();

        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        int m_WakeFrame;
        double m_WakeTime;
        object m_WaitFor;
        internal bool m_Done;

        Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
                throw new NullReferenceException("routine is null");
            if (!StandIn.Engine.IsLive(owner.gameObject))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            owner.m_Coroutines.Add(co);
            s_Active.Add(co);
            co.Advance();
            return co;
        }

        /// <summary>Runs the routine up to its next waiting yield.</summary>
        void Advance()
        {
            while (!m_Done)
            {
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (m_Done)
                    return;
                if (!moved)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator)
                {
                    m_Stack.Push((IEnumerator)current);
                    continue;
                }
                m_WakeFrame = Time.s_FrameCount + 1;
                var wait = current as WaitForSeconds;
                m_WakeTime = wait != null ? Time.s_Time + wait.m_Seconds : 0.0;
                m_WaitFor = current is Coroutine || current is AsyncOperation ? current : null;
                return;
            }
        }

        bool Ready
        {
            get
            {
                if (Time.s_FrameCount < m_WakeFrame || Time.s_Time < m_WakeTime - 1E-05)
                    return false;
                var co = m_WaitFor as Coroutine;
                if (co != null)
                    return co.m_Done;
                var op = m_WaitFor as AsyncOperation;
                return op == null || op.isDone;
            }
        }

        internal static void ResumeAll()
        {
            foreach (var co in s_Active.ToArray())
                if (!co.m_Done && co.Ready)
                    co.Advance();
        }

        internal void Stop()
        {
            if (m_Done)
                return;
            m_Done = true;
            s_Active.Remove(this);
            m_Owner.m_Coroutines.Remove(this);
        }

        internal static void StopAll(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || mb.m_Coroutines.Count == 0)
                return;
            foreach (var co in mb.m_Coroutines.ToArray())
                co.Stop();
        }
    }
}
