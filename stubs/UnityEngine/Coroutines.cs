// Stand-in for the Unity engine (UnityEngine): coroutines (Coroutine, WaitForSeconds, WaitForFixedUpdate) and their scheduler. Not the engine; just enough for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Waits the given seconds of scaled time (Time.timeScale 0 holds it).</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>Resumes on the next frame.</summary>
    public sealed class WaitForFixedUpdate { }

    public sealed class Coroutine
    {
        internal MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        internal object m_wait;
        internal int m_waitFrame;
        internal double m_resumeAt;
    }

    internal static class CoroutineRunner
    {
        static readonly List<Coroutine> s_running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_gameObject.m_live)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            s_running.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the routine until it yields something to wait for, or ends.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineHost.LogException(e); co.m_done = true; break; }
                if (co.m_done) break;
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0) co.m_done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
                co.m_wait = y;
                co.m_waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) co.m_resumeAt = Time.s_time + w.m_seconds;
                break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.m_waitFrame) return false;
            switch (co.m_wait)
            {
                case WaitForSeconds _: return Time.s_time + 1e-6 >= co.m_resumeAt;
                case Coroutine other: return other.m_done;
                // Any other yielded object resumes on the next frame in this stub. Unity waits on
                // some of them instead, such as an AsyncOperation, which holds the coroutine until
                // the operation completes.
                default: return true;
            }
        }

        internal static void Step()
        {
            foreach (Coroutine co in s_running.ToArray())
            {
                if (co.m_done) continue;
                if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.m_live) { co.m_done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            s_running.RemoveAll(c => c.m_done);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_running)
                if (ReferenceEquals(co.m_owner, owner)) co.m_done = true;
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_running) co.m_done = true;
            s_running.Clear();
        }
    }
}
