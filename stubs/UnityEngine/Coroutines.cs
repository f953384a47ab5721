// Stands in for Unity's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds, WaitUntil, AsyncOperation...).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal Coroutines.Wait m_wait;
        internal int m_resumeFrame;
        internal float m_resumeTime;
        internal object m_waitOn;       // Coroutine or AsyncOperation
        internal Coroutine m_parent;    // waiting for this one
        internal bool m_nested;         // started by yielding an IEnumerator: stops with its parent
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitUntil(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    /// <summary>
    /// Unity's AsyncOperation also offers a completed event and a priority property, and neither
    /// exists in this stub.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        internal Func<bool> m_complete; // run at the end of a frame; true once finished
        public bool isDone { get { return m_done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal AsyncOperation(Func<bool> complete)
        {
            m_complete = complete;
            Engine.s_pendingOps.Add(this);
        }
        internal bool tryComplete()
        {
            // Progress goes from 0 straight to 0.9 on the first check that is not yet finished,
            // then to 1 once done, with none of the steps in between that Unity's loading reports.
            if (!m_complete()) { progress = 0.9f; return false; }
            m_done = true;
            progress = 1f;
            return true;
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        /// <summary>
        /// The asset is already loaded when the request is built and its check always reports
        /// finished, so nothing is loaded in the background as with Unity's Resources.LoadAsync.
        /// </summary>
        internal ResourceRequest(Object asset) : base(() => true) { m_asset = asset; }
        public Object asset { get { return m_asset; } }
    }

    internal static class Coroutines
    {
        internal enum Wait { NextFrame, Fixed, EndOfFrame, Child, Async }
        static readonly List<Coroutine> s_list = new List<Coroutine>();

        internal static Coroutine start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { m_owner = owner, m_routine = routine };
            s_list.Add(c);
            advance(c);
            return c;
        }

        static void advance(Coroutine c)
        {
            while (!c.m_done)
            {
                bool more;
                try { more = c.m_routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); finish(c); return; }
                if (c.m_done) return;
                if (!more) { finish(c); return; }
                object y = c.m_routine.Current;
                c.m_resumeFrame = Time.frameCount + 1;
                c.m_resumeTime = 0f;
                c.m_wait = Wait.NextFrame;
                c.m_waitOn = null;
                if (y is WaitForSeconds ws) c.m_resumeTime = Time.time + ws.m_seconds;
                else if (y is WaitForFixedUpdate) c.m_wait = Wait.Fixed;
                else if (y is WaitForEndOfFrame) c.m_wait = Wait.EndOfFrame;
                else if (y is AsyncOperation op) { c.m_wait = Wait.Async; c.m_waitOn = op; }
                else if (y is Coroutine || y is IEnumerator)
                {
                    Coroutine child = y as Coroutine;
                    if (child == null)
                    {
                        child = new Coroutine { m_owner = c.m_owner, m_routine = (IEnumerator)y, m_nested = true };
                        s_list.Add(child);
                        c.m_wait = Wait.Child; c.m_waitOn = child; child.m_parent = c;
                        advance(child);
                    }
                    if (child.m_done) continue;
                    c.m_wait = Wait.Child; c.m_waitOn = child; child.m_parent = c;
                }
                return;
            }
        }

        static void finish(Coroutine c)
        {
            c.m_done = true;
            s_list.Remove(c);
            Coroutine parent = c.m_parent;
            if (parent != null && !parent.m_done && parent.m_wait == Wait.Child && parent.m_waitOn == c) advance(parent);
        }

        internal static void resume(Wait kind)
        {
            foreach (Coroutine c in s_list.ToArray())
            {
                if (c.m_done) continue;
                if (kind == Wait.NextFrame && c.m_wait == Wait.Async) { if (((AsyncOperation)c.m_waitOn).isDone) advance(c); continue; }
                if (c.m_wait != kind) continue;
                if (kind == Wait.NextFrame && (Time.frameCount < c.m_resumeFrame || Time.time < c.m_resumeTime)) continue;
                advance(c);
            }
        }

        static void kill(Coroutine c)
        {
            if (c.m_done) return;
            c.m_done = true;
            s_list.Remove(c);
            if (c.m_waitOn is Coroutine child && child.m_nested) kill(child);
        }

        internal static void stop(MonoBehaviour owner, Coroutine routine, IEnumerator enumerator)
        {
            foreach (Coroutine c in s_list.ToArray())
                if (c.m_owner == (object)owner && (c == (object)routine || (enumerator != null && c.m_routine == enumerator))) kill(c);
        }

        internal static void stopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_list.ToArray()) if (c.m_owner == (object)owner) kill(c);
        }

        internal static void clear() { s_list.Clear(); }
    }
}
