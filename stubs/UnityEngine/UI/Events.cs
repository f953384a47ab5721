// Engine stand-in: UnityEngine.Events (UnityEvent and UnityAction delegates; persistent listeners are not kept).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
    public delegate void UnityAction<T0, T1, T2, T3>(T0 arg0, T1 arg1, T2 arg2, T3 arg3);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new List<Delegate>();

        public void RemoveAllListeners() { m_calls.Clear(); }
        internal void add(Delegate d) { if (d != null) m_calls.Add(d); }
        internal void remove(Delegate d) { m_calls.Remove(d); }
        // a copy, so a listener may add or remove listeners while the event runs
        internal Delegate[] calls() { return m_calls.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { add(call); }
        public void RemoveListener(UnityAction call) { remove(call); }
        public void Invoke() { foreach (Delegate d in calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { add(call); }
        public void RemoveListener(UnityAction<T0> call) { remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in calls()) ((UnityAction<T0>)d)(arg0); }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { add(call); }
        public void RemoveListener(UnityAction<T0, T1> call) { remove(call); }
        public void Invoke(T0 arg0, T1 arg1) { foreach (Delegate d in calls()) ((UnityAction<T0, T1>)d)(arg0, arg1); }
    }
}
