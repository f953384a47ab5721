// Engine stand-in: UnityEngine.Events (UnityEvent and UnityAction delegates; the persistent listeners that scene data wires run before the runtime ones).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    // a listener wired in the data: a public method of a component on the target object, with a fixed argument or else the event's own
    internal sealed class PersistentCall
    {
        internal GameObject target;     // null: the live object of that type (one kept from another scene)
        internal string type;
        internal string method;
        internal string argument;       // null: the event's own argument, if the method takes one

        internal void invoke(object[] p_args)
        {
            Type t = Engine.findType(type);
            Component c = t == null ? null : target is null ? Object.FindObjectOfType(t) as Component : target.GetComponent(t);
            object[] args = argument != null ? new object[] { argument } : p_args;
            MethodInfo m = c == null ? null : t.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(x => x.Name == method)
                .OrderBy(x => x.GetParameters().Length == args.Length ? 0 : 1).FirstOrDefault(x => x.GetParameters().Length <= args.Length);
            if (m == null) { Debug.LogWarning("persistent listener: no " + type + "." + method + (target is null ? "" : " on " + target.name)); return; }
            ParameterInfo[] ps = m.GetParameters();
            object[] values = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                Type p = ps[i].ParameterType;
                values[i] = !(args[i] is string s) || p == typeof(string) ? args[i] : p.IsEnum ? Enum.Parse(p, s, true) : Convert.ChangeType(s, p, CultureInfo.InvariantCulture);
            }
            Engine.invoke(c, m, values);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> m_calls = new List<Delegate>();
        internal readonly List<PersistentCall> m_persistent = new List<PersistentCall>();

        internal void add(Delegate d) { if (d != null) m_calls.Add(d); }
        // a copy, so a listener may add listeners while the event runs
        internal Delegate[] calls() { return m_calls.ToArray(); }
        // as in Unity, they run before the runtime listeners
        internal void invokePersistent(params object[] p_args) { foreach (PersistentCall c in m_persistent.ToArray()) c.invoke(p_args); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { add(call); }
        public void Invoke() { invokePersistent(); foreach (Delegate d in calls()) ((UnityAction)d)(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { add(call); }
        public void Invoke(T0 arg0) { invokePersistent(arg0); foreach (Delegate d in calls()) ((UnityAction<T0>)d)(arg0); }
    }
}
