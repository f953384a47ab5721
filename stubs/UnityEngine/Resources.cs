// Stands in for UnityEngine.Resources and TextAsset: assets read from Resources/ beside the program (JSON assets and prefabs, text files).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(m_bytes); } }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        /// <summary>
        /// Only these text extensions are looked for, so textures, audio and the other asset kinds
        /// that Unity's Resources loads give null here.
        /// </summary>
        static readonly string[] s_extensions = { ".json", ".txt", ".xml", ".bytes", ".csv" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        internal static string root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type systemTypeInstance) { return asType(loadPath(path), systemTypeInstance); }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> found = new List<Object>();
            string dir = Path.Combine(root, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    if (!s_extensions.Contains(Path.GetExtension(file))) continue;
                    string rel = Path.GetRelativePath(root, file);
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length).Replace('\\', '/');
                    Object o = asType(loadPath(rel), systemTypeInstance);
                    if (!(o is null)) found.Add(o);
                }
            }
            else
            {
                Object o = Load(path, systemTypeInstance);
                if (!(o is null)) found.Add(o);
            }
            return Engine.toArray(found, systemTypeInstance);
        }

        /// <summary>
        /// The asset is read at once, before the request is returned, whereas Unity loads it in the
        /// background.
        /// </summary>
        public static ResourceRequest LoadAsync(string path) { return new ResourceRequest(Load(path)); }

        // nothing is held apart from the objects themselves: unloading frees nothing here
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(() => true); }

        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (bool inScene in new[] { true, false })
                foreach (GameObject go in Engine.s_gameObjects)
                {
                    if (go.m_destroyed || go.m_inScene != inScene) continue;
                    if (type.IsInstanceOfType(go)) found.Add(go);
                    foreach (Component c in go.m_components) if (!c.m_destroyed && type.IsInstanceOfType(c)) found.Add(c);
                }
            foreach (Object o in Object.s_assets) if (!o.m_destroyed && type.IsInstanceOfType(o)) found.Add(o);
            return Engine.toArray(found, type);
        }

        internal static Object asType(Object o, Type type)
        {
            if (o is null || type.IsInstanceOfType(o)) return o;
            if (o is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }

        internal static bool exists(string path)
        {
            return s_cache.ContainsKey(path) || s_extensions.Any(e => File.Exists(Path.Combine(root, path + e)));
        }

        static Object loadPath(string path)
        {
            path = path.Trim('/');
            if (s_cache.TryGetValue(path, out Object cached))
            {
                if (cached is null || Object.alive(cached)) return cached; // null: being read (a self reference)
                s_cache.Remove(path);
            }
            foreach (string ext in s_extensions)
            {
                string file = Path.Combine(root, path + ext);
                if (!File.Exists(file)) continue;
                string name = Path.GetFileName(path);
                Object o;
                if (ext == ".json")
                {
                    s_cache[path] = null; // guards a self-referencing asset
                    try { o = AssetReader.read(File.ReadAllText(file), name); }
                    catch (Exception e) { s_cache.Remove(path); Debug.LogError("Resources: cannot read " + file + ": " + e.Message); return null; }
                }
                else o = new TextAsset(File.ReadAllBytes(file));
                if (o is null) { s_cache.Remove(path); return null; }
                if (string.IsNullOrEmpty(o.m_name)) o.m_name = name;
                s_cache[path] = o;
                return o;
            }
            return null;
        }

        internal static void forget(Object obj)
        {
            foreach (string key in s_cache.Where(p => ReferenceEquals(p.Value, obj)).Select(p => p.Key).ToList()) s_cache.Remove(key);
        }
        internal static void clearCache() { s_cache.Clear(); }
    }
}
