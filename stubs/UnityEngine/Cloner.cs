// Stands in for Unity's Instantiate: copies a GameObject hierarchy (or an asset) with its components' field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly object SKIP = new object();

        internal static Object instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!Object.alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? (original as Component)?.m_gameObject;
            if (source is null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                copyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                if (copy is ScriptableObject so) Engine.sendScriptableAwake(so);
                return copy;
            }

            GameObject root = cloneTree(source, map);
            root.m_name = source.m_name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component && !(pair.Key is Transform)) copyFields(pair.Key, pair.Value, map);

            Transform t = root.m_transform;
            if (!(parent is null)) { t.m_parent = parent; parent.m_children.Add(t); }
            if (position.HasValue) { t.position = position.Value; t.rotation = rotation.Value; }
            if (parent is null || parent.m_gameObject.m_inScene) Engine.enterScene(root);
            return (Object)map[original];
        }

        static GameObject cloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject dst = new GameObject(src.m_name, false);
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            dst.m_activeSelf = src.m_activeSelf;
            map[src] = dst;
            Transform st = src.m_transform, dt = dst.m_transform;
            map[st] = dt;
            dt.m_localPosition = st.m_localPosition;
            dt.m_localRotation = st.m_localRotation;
            dt.m_localScale = st.m_localScale;
            copyFields(st, dt, map);
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                dst.attach(nc);
                if (c is Behaviour b) ((Behaviour)nc).m_enabled = b.m_enabled;
                map[c] = nc;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject cc = cloneTree(child.m_gameObject, map);
                cc.m_transform.m_parent = dt;
                dt.m_children.Add(cc.m_transform);
            }
            return dst;
        }

        static void copyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Wiring.fields(src.GetType()))
            {
                if (f.IsLiteral) continue;
                object v = copyValue(f.GetValue(src), map, 0);
                if (v != SKIP) f.SetValue(dst, v);
            }
        }

        static object copyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type vt = v.GetType();
            if (vt.IsPrimitive || vt.IsEnum || v is string || v is decimal) return v;
            if (v is UnityEventBase ev) return copyEvent(ev, map);
            if (v is Delegate || depth > 7) return SKIP;
            if (vt.IsArray)
            {
                Array a = (Array)v;
                // A multidimensional array is shallow-cloned here, while Unity does not serialize
                // such arrays at all, so a Unity clone would not carry their contents.
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(vt.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = copyValue(a.GetValue(i), map, depth + 1); n.SetValue(e == SKIP ? null : e, i); }
                return n;
            }
            if (Wiring.isList(vt))
            {
                IList n = (IList)Activator.CreateInstance(vt);
                foreach (object item in (IList)v) { object e = copyValue(item, map, depth + 1); n.Add(e == SKIP ? null : e); }
                return n;
            }
            if (vt.IsValueType && (vt.Assembly == typeof(Object).Assembly || vt.Namespace != null && vt.Namespace.StartsWith("System"))) return v;
            if (vt.IsValueType || Wiring.isSerializableClass(vt))
            {
                object n = vt.IsValueType || vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null
                    ? RuntimeHelpers.GetUninitializedObject(vt) : Activator.CreateInstance(vt, true);
                copyFields(v, n, map);
                return n;
            }
            return SKIP;
        }

        // a new event with the persistent listeners, their targets re-pointed into the copy; runtime listeners are not copied
        static UnityEventBase copyEvent(UnityEventBase ev, Dictionary<object, object> map)
        {
            UnityEventBase n = (UnityEventBase)Activator.CreateInstance(ev.GetType(), true);
            foreach (PersistentCall c in ev.m_persistent)
                n.m_persistent.Add(new PersistentCall { target = (GameObject)copyValue(c.target, map, 0), type = c.type, method = c.method, argument = c.argument });
            return n;
        }
    }
}
