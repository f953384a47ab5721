// Stands in for UnityEngine.Object: the base of every engine object (registry, null-after-destroy, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        // every live object that is neither a GameObject nor a Component (assets: ScriptableObjects, textures, ...)
        internal static readonly HashSet<Object> s_assets = new HashSet<Object>();

        internal int m_id;
        internal bool m_destroyed;
        internal string m_name = "";

        public Object()
        {
            m_id = ++s_nextId;
            if (!(this is Component) && !(this is GameObject)) s_assets.Add(this);
        }

        public string name
        {
            get { return this is Component c && !(c.m_gameObject is null) ? c.m_gameObject.m_name : m_name; }
            set { if (this is Component c && !(c.m_gameObject is null)) c.m_gameObject.m_name = value; else m_name = value; }
        }
        public HideFlags hideFlags { get; set; }
        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        internal static bool alive(Object o)
        {
            return !(o is null) && !o.m_destroyed && (!(o is Component c) || Object.alive(c.m_gameObject));
        }

        public static implicit operator bool(Object exists) { return alive(exists); }
        public static bool operator ==(Object x, Object y)
        {
            bool xn = x is null, yn = y is null;
            if (xn && yn) return true;
            if (yn) return !alive(x);
            if (xn) return !alive(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public override bool Equals(object other) { return other is Object o ? this == o : (other == null && !alive(this)); }
        public override int GetHashCode() { return m_id; }

        // ---- Instantiate
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.instantiate(original, null, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.instantiate(original, null, position, rotation); }

        // ---- Destroy
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!alive(obj)) return;
            Engine.queueDestroy(obj, Time.time + t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (!alive(obj)) return;
            Engine.destroyNow(obj, true);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!alive(go)) return;
            // A child object's root is marked instead. Unity applies DontDestroyOnLoad only to
            // root objects and logs a warning for a child.
            go.transform.root.gameObject.m_dontDestroy = true;
        }

        // ---- Find (active objects in the scene only)
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.sceneObjects(type, false)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.toArray(Engine.sceneObjects(type, false), type); }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
