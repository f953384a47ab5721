// Stands in for what a Unity scene's serialized data gives a new component: its references, art and empty lists.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Wiring
    {
        static readonly Assembly s_engine = typeof(Object).Assembly;
        static readonly HashSet<Type> s_wiring = new HashSet<Type>();
        static readonly Dictionary<string, Object> s_placeholders = new Dictionary<string, Object>();

        internal static void clear() { s_wiring.Clear(); s_placeholders.Clear(); }

        // a field that Unity would serialize
        internal static bool isSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        // instance fields of a type and its bases, the engine's own base classes excluded
        internal static IEnumerable<FieldInfo> fields(Type type)
        {
            for (Type b = type; b != null && b != typeof(Object) && b != typeof(Component) && b != typeof(Behaviour)
                 && b != typeof(MonoBehaviour) && b != typeof(ScriptableObject) && b != typeof(Transform) && b != typeof(object); b = b.BaseType)
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        // a plain class or struct that Unity serializes by value ([Serializable], not a .NET collection)
        internal static bool isSerializableClass(Type t)
        {
            return !t.IsPrimitive && !t.IsEnum && !t.IsAbstract && !t.IsInterface && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && !t.IsGenericTypeDefinition
                && (t.Namespace == null || !t.Namespace.StartsWith("System"))
                && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == s_engine));
        }

        internal static bool isList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static void wire(Component c)
        {
            Type type = c.GetType();
            if (type.Assembly == s_engine) return;
            bool added = s_wiring.Add(type);
            try { fill(c, c, 0); }
            finally { if (added) s_wiring.Remove(type); }
        }

        // what Unity's serializer gives an asset or a component without scene: empty strings, lists, arrays and nested classes
        internal static void defaults(Object o)
        {
            if (o.GetType().Assembly != s_engine) fill(null, o, 0);
        }

        // owner null: value defaults only, references stay null
        static void fill(Component owner, object target, int depth)
        {
            foreach (FieldInfo f in fields(target.GetType()))
            {
                if (!isSerialized(f)) continue;
                object v = f.GetValue(target);
                if (v != null)
                {
                    // Only class-typed values are descended into, so a serializable struct in a
                    // field keeps its null strings, lists and arrays; Unity's serializer gives
                    // them empty ones. Nesting also stops at depth 7 here, where Unity's limit is
                    // 10 levels.
                    if (depth < 7 && !f.FieldType.IsValueType && isSerializableClass(v.GetType())) fill(owner, v, depth + 1);
                    continue;
                }
                object nv = null;
                try { nv = valueFor(owner, f.Name, f.FieldType, depth); }
                catch (Exception e) { Debug.LogException(e); }
                if (nv != null) f.SetValue(target, nv);
            }
        }

        static object valueFor(Component owner, string fieldName, Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (isList(ft)) return Activator.CreateInstance(ft);
            if (owner is null && typeof(Object).IsAssignableFrom(ft)) return null;
            // Unity leaves an unassigned GameObject or Component reference null. Here a GameObject
            // named after the field is found or made. A component is looked up by that name, then
            // on the owner's object, then in the scene, and is created otherwise, unless its type
            // is abstract, an interface, already being wired, or a Transform subclass other than
            // RectTransform. Other asset fields get a blank placeholder.
            if (ft == typeof(GameObject))
            {
                GameObject named = findNamed(fieldName, null);
                if (!(named is null)) return named;
                GameObject go = new GameObject(fieldName);
                go.m_transform.SetParent(owner.transform, false);
                return go;
            }
            if (typeof(Component).IsAssignableFrom(ft)) return componentFor(owner, fieldName, ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (typeof(ScriptableObject).IsAssignableFrom(ft)) return null;
                return placeholder(ft, fieldName);
            }
            if (depth < 7 && isSerializableClass(ft) && !ft.IsValueType && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object o = Activator.CreateInstance(ft, true);
                fill(owner, o, depth + 1);
                return o;
            }
            return null;
        }

        static Component componentFor(Component owner, string fieldName, Type ft)
        {
            GameObject named = findNamed(fieldName, ft);
            if (!(named is null)) return named.GetComponent(ft);
            foreach (Component c in owner.m_gameObject.m_components)
                if (c != (object)owner && ft.IsInstanceOfType(c) && !c.m_destroyed) return c;
            bool engineType = ft.Assembly == s_engine;
            if (!engineType || ft == typeof(Camera))
                foreach (Object o in Engine.sceneObjects(ft, true)) if (o != (object)owner) return (Component)o;
            if (ft.IsAbstract || ft.IsInterface || s_wiring.Contains(ft) || typeof(Transform).IsAssignableFrom(ft) && ft != typeof(Transform) && ft != typeof(RectTransform)) return null;
            GameObject go = new GameObject(fieldName);
            if (engineType) go.m_transform.SetParent(owner.transform, false);
            if (typeof(Transform).IsAssignableFrom(ft)) return go.m_transform;
            return go.AddComponent(ft);
        }

        // an in-scene GameObject with that name (and component type, if given), inactive ones included
        static GameObject findNamed(string name, Type componentType)
        {
            foreach (GameObject go in Engine.s_gameObjects)
                if (go.m_inScene && !go.m_destroyed && go.m_name == name && (componentType == null || !(go.GetComponent(componentType) is null))) return go;
            return null;
        }

        // a blank art asset named after the field: one per type and name
        internal static Object placeholder(Type ft, string name)
        {
            string key = ft.FullName + ":" + name;
            if (s_placeholders.TryGetValue(key, out Object found) && Object.alive(found)) return found;
            Object o;
            if (ft != typeof(Object) && ft.IsAssignableFrom(typeof(Texture2D))) o = new Texture2D(2, 2);
            else if (ft.IsAbstract || ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else o = (Object)Activator.CreateInstance(ft, true);
            o.name = name;
            s_placeholders[key] = o;
            return o;
        }
    }
}
