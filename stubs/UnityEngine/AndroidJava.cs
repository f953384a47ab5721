// Stands in for UnityEngine.AndroidJavaClass: static calls go to the stand-in object registered for the Java class (Engine.registerJavaClass).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message, Exception inner = null) : base(message, inner) { }
    }

    public class AndroidJavaClass
    {
        readonly string m_className;
        readonly object m_standIn;

        public AndroidJavaClass(string className)
        {
            m_className = className;
            lock (Engine.s_javaClasses)
                if (!Engine.s_javaClasses.TryGetValue(className, out m_standIn))
                    throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return convert<T>(call(methodName, args)); }

        object call(string methodName, object[] args)
        {
            args = args ?? new object[0];
            // The first overload in reflection order whose parameter count fits is used, with the
            // arguments converted to its types; Unity instead builds a JNI signature from the
            // argument types.
            foreach (MethodInfo m in m_standIn.GetType().GetMethods().Where(x => x.Name == methodName))
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] actual;
                if (ps.Length == args.Length) actual = args.Select((a, i) => changeType(a, ps[i].ParameterType)).ToArray();
                else if (ps.Length == 1 && ps[0].ParameterType.IsArray)
                {
                    Array a = Array.CreateInstance(ps[0].ParameterType.GetElementType(), args.Length);
                    for (int i = 0; i < args.Length; i++) a.SetValue(changeType(args[i], a.GetType().GetElementType()), i);
                    actual = new object[] { a };
                }
                else continue;
                try { return m.Invoke(m.IsStatic ? null : m_standIn, actual); }
                catch (TargetInvocationException e) { throw new AndroidJavaException(e.InnerException.GetType().Name + ": " + e.InnerException.Message, e.InnerException); }
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: no static method " + m_className + "." + methodName + " with " + args.Length + " arguments");
        }

        static object changeType(object v, Type t)
        {
            if (v == null || t.IsInstanceOfType(v)) return v;
            return Convert.ChangeType(v, t, System.Globalization.CultureInfo.InvariantCulture);
        }
        static T convert<T>(object v) { return v == null ? default(T) : (T)changeType(v, typeof(T)); }
    }
}
