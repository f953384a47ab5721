// Stands in for Unity's asset deserialization: builds ScriptableObjects, prefabs and plain assets from the JSON files under Resources/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class AssetReader
    {
        sealed class Prefab
        {
            internal GameObject root;
            internal GameObject find(string path) { return path == "" ? root : root.m_transform.Find(path)?.m_gameObject; }
        }

        internal static Object read(string json, string name)
        {
            using (JsonDocument doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }))
            {
                JsonElement e = doc.RootElement;
                string type = e.TryGetProperty("type", out JsonElement t) ? t.GetString() : null;
                if (type == "GameObject") return readPrefab(e, name);
                Type st = type == null ? null : Engine.findType(type);
                if (st == null || !typeof(Object).IsAssignableFrom(st)) throw new FormatException("unknown asset type '" + type + "'");
                Object o = readAsset(st, e, null);
                o.m_name = name;
                return o;
            }
        }

        static Object readAsset(Type t, JsonElement e, Prefab ctx)
        {
            Object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.createBlank(t) : (Object)Activator.CreateInstance(t, true);
            fill(o, e, ctx);
            Wiring.defaults(o);
            if (o is ScriptableObject so) Engine.sendScriptableAwake(so);
            return o;
        }

        static GameObject readPrefab(JsonElement e, string name)
        {
            List<KeyValuePair<object, JsonElement>> pending = new List<KeyValuePair<object, JsonElement>>();
            Prefab ctx = new Prefab();
            ctx.root = build(e, null, pending, name);
            foreach (var p in pending) { fill(p.Key, p.Value, ctx); Wiring.defaults((Object)p.Key); }
            return ctx.root;
        }

        static GameObject build(JsonElement e, GameObject parent, List<KeyValuePair<object, JsonElement>> pending, string defaultName)
        {
            string name = e.TryGetProperty("name", out JsonElement n) ? n.GetString() : defaultName;
            GameObject go = new GameObject(name, false);
            Transform t = go.m_transform;
            if (parent != null) { t.m_parent = parent.m_transform; parent.m_transform.m_children.Add(t); }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                JsonElement v = p.Value;
                switch (p.Name)
                {
                    case "type": case "name": case "components": case "children": break;
                    case "tag": go.tag = v.GetString(); break;
                    case "layer": go.layer = v.ValueKind == JsonValueKind.String ? LayerMask.NameToLayer(v.GetString()) : v.GetInt32(); break;
                    case "active": go.m_activeSelf = v.GetBoolean(); break;
                    case "position": t.m_localPosition = (Vector3)convert(v, typeof(Vector3), null); break;
                    case "rotation":
                        t.m_localRotation = Quaternion.Euler(v.ValueKind == JsonValueKind.Number ? new Vector3(0f, 0f, v.GetSingle()) : (Vector3)convert(v, typeof(Vector3), null));
                        break;
                    case "scale": t.m_localScale = (Vector3)convert(v, typeof(Vector3), null); break;
                    default: Debug.LogWarning("prefab " + name + ": unknown key '" + p.Name + "'"); break;
                }
            }
            HashSet<Component> claimed = new HashSet<Component>();
            if (e.TryGetProperty("components", out JsonElement comps))
                foreach (JsonElement ce in comps.EnumerateArray())
                {
                    string typeName = ce.GetProperty("type").GetString();
                    Type ct = Engine.findType(typeName);
                    if (ct == null || !typeof(Component).IsAssignableFrom(ct)) throw new FormatException("unknown component type '" + typeName + "'");
                    Component c = go.m_components.FirstOrDefault(x => x.GetType() == ct && !claimed.Contains(x)) ?? Engine.addComponent(go, ct, false);
                    claimed.Add(c);
                    pending.Add(new KeyValuePair<object, JsonElement>(c, ce));
                }
            if (e.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement ch in children.EnumerateArray()) build(ch, go, pending, "GameObject");
            return go;
        }

        // fills fields (public or [SerializeField]) or else settable public properties, as JsonUtility would
        static void fill(object target, JsonElement e, Prefab ctx)
        {
            Type type = target.GetType();
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (p.Name == "type") continue;
                try
                {
                    FieldInfo f = Wiring.fields(type).FirstOrDefault(x => x.Name == p.Name && Wiring.isSerialized(x));
                    if (f != null) { f.SetValue(target, convert(p.Value, f.FieldType, ctx)); continue; }
                    // Unity's serializer and JsonUtility only fill fields, but this stub also
                    // falls back to a public instance property with a public setter when no
                    // serialized field of that name exists.
                    PropertyInfo pi = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (pi != null && pi.CanWrite && pi.GetSetMethod() != null) { pi.SetValue(target, convert(p.Value, pi.PropertyType, ctx)); continue; }
                    // A key that matches nothing only logs a warning and reading goes on; Unity's
                    // deserializer drops data for fields it no longer has without any message.
                    Debug.LogWarning("asset: " + type.Name + " has no serialized field '" + p.Name + "'");
                }
                catch (Exception ex) when (!(ex is FormatException))
                {
                    throw new FormatException(type.Name + "." + p.Name + ": " + (ex.InnerException ?? ex).Message);
                }
            }
            if (target is ISerializationCallbackReceiver r) r.OnAfterDeserialize();
        }

        static object convert(JsonElement v, Type t, Prefab ctx)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            if (t.IsEnum)
                return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                string s = v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
                if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            }
            if (t == typeof(LayerMask))
            {
                if (v.ValueKind == JsonValueKind.Number) return (LayerMask)v.GetInt32();
                string[] names = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => x.GetString()).ToArray() : v.GetString().Split(',').Select(x => x.Trim()).ToArray();
                return (LayerMask)LayerMask.GetMask(names);
            }
            if (t.IsArray || Wiring.isList(t))
            {
                Type elem = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                List<object> items = v.ValueKind == JsonValueKind.Array ? v.EnumerateArray().Select(x => convert(x, elem, ctx)).ToList() : new List<object> { convert(v, elem, ctx) };
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t)) return reference(v, t, ctx);
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return persistentCalls(v, t, ctx);
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                JsonElement[] parts = v.EnumerateArray().ToArray();
                ConstructorInfo ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == parts.Length && c.GetParameters().All(pa => pa.ParameterType.IsPrimitive));
                if (ctor == null) throw new FormatException("cannot read " + v.GetRawText() + " as " + t.Name);
                return ctor.Invoke(ctor.GetParameters().Select((pa, i) => convert(parts[i], pa.ParameterType, ctx)).ToArray());
            }
            if (v.ValueKind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface)
            {
                object o = Activator.CreateInstance(t, true);
                fill(o, v, ctx);
                return o;
            }
            throw new FormatException("cannot read " + v.GetRawText() + " as " + t.Name);
        }

        // an event's inspector wiring: [{"target": path in the prefab (none: the live object of the type), "method": "Type.method", "arg": fixed argument}]
        static object persistentCalls(JsonElement v, Type t, Prefab ctx)
        {
            UnityEventBase ev = (UnityEventBase)Activator.CreateInstance(t, true);
            foreach (JsonElement c in v.EnumerateArray())
            {
                string method = c.GetProperty("method").GetString();
                PersistentCall call = new PersistentCall { type = method.Substring(0, method.LastIndexOf('.')), method = method.Substring(method.LastIndexOf('.') + 1) };
                if (c.TryGetProperty("target", out JsonElement target) && (call.target = ctx?.find(target.GetString())) is null) throw new FormatException("no object at '" + target.GetString() + "'");
                if (c.TryGetProperty("arg", out JsonElement arg)) call.argument = arg.ValueKind == JsonValueKind.String ? arg.GetString() : arg.GetRawText();
                ev.m_persistent.Add(call);
            }
            return ev;
        }

        // a reference to an engine object: a path inside the prefab, a Resources path, an art placeholder name, or an inline object
        static object reference(JsonElement v, Type t, Prefab ctx)
        {
            bool sceneType = t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
            if (v.ValueKind == JsonValueKind.String)
            {
                string s = v.GetString();
                if (ctx != null && sceneType)
                {
                    GameObject go = ctx.find(s);
                    if (go != null) return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
                }
                if (s != "" && Resources.exists(s))
                {
                    Object o = Resources.Load(s, t);
                    if (o != null) return o;
                }
                // A missing reference that is not a GameObject, component, ScriptableObject or
                // TextAsset gets the object Wiring.placeholder makes from the type and name, where
                // Unity would leave the reference null.
                if (!sceneType && !typeof(ScriptableObject).IsAssignableFrom(t) && t != typeof(TextAsset)) return Wiring.placeholder(t, s);
                Debug.LogWarning("asset: no " + t.Name + " at '" + s + "'");
                return null;
            }
            Type at = t;
            if (v.TryGetProperty("type", out JsonElement tn))
            {
                if (tn.GetString() == "GameObject")
                {
                    GameObject go = readPrefab(v, "GameObject");
                    return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
                }
                at = Engine.findType(tn.GetString());
                if (at == null || !t.IsAssignableFrom(at)) throw new FormatException("unknown or unfit type '" + tn.GetString() + "' for " + t.Name);
            }
            return readAsset(at, v, ctx);
        }
    }
}
