// Stands in for UnityEngine.GameObject: components, active state, tag, layer, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool m_inScene;
        internal bool m_dontDestroy;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        internal GameObject(string name, bool inScene)
        {
            m_name = name;
            m_inScene = inScene;
            Engine.s_gameObjects.Add(this);
            // Every new GameObject gets a RectTransform in this stub, unlike Unity, where a
            // GameObject made in code gets a plain Transform.
            m_transform = new RectTransform();
            attach(m_transform);
        }

        internal void attach(Component c)
        {
            c.m_gameObject = this;
            m_components.Add(c);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy { get { return m_inScene && activeForSearch; } }
        internal bool activeForSearch
        {
            get { return m_activeSelf && (m_transform.m_parent is null || m_transform.m_parent.m_gameObject.activeForSearch); }
        }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which logs an error and keeps
        /// the old layer when the value is outside 0 to 31.
        /// </summary>
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value || m_destroyed) return;
            m_activeSelf = value;
            Engine.refreshHierarchy(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType) { return Engine.addComponent(this, componentType, true); }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return collect<T>(false, false, true); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = collect<T>(true, includeInactive, false);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return collect<T>(true, false, false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return collect<T>(true, includeInactive, false); }
        public T GetComponentInParent<T>()
        {
            for (Transform t = m_transform; !(t is null); t = t.m_parent)
            {
                if (!t.m_gameObject.activeForSearch) continue;
                Component c = t.m_gameObject.GetComponent(typeof(T));
                if (!(c is null)) return (T)(object)c;
            }
            return default(T);
        }

        internal T[] collect<T>(bool children, bool includeInactive, bool selfAlways)
        {
            List<T> list = new List<T>();
            collectInto(list, typeof(T), children, includeInactive || selfAlways);
            return list.ToArray();
        }
        void collectInto<T>(List<T> list, Type type, bool children, bool includeInactive)
        {
            if (!includeInactive && !activeForSearch) return;
            foreach (Component c in m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) list.Add((T)(object)c);
            if (!children) return;
            foreach (Transform child in m_transform.m_children) child.m_gameObject.collectInto(list, type, true, includeInactive);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in m_components.ToArray())
                {
                    if (!(c is MonoBehaviour) || c.m_destroyed) continue;
                    MethodInfo m = Engine.findMessage(c.GetType(), methodName, value);
                    if (m == null) continue;
                    received = true;
                    Engine.invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.s_gameObjects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy || go.m_name != path[0]) continue;
                if (path.Length == 1) return go;
                Transform t = go.m_transform.Find(string.Join("/", path, 1, path.Length - 1));
                if (!(t is null) && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }
    }
}
