// Engine stand-in: UnityEngine Material and Shader (keep the properties set on them).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public Shader() { }

        // no shader assets here: any name gives a shader of that name
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        internal Renderer m_owner;   // the renderer whose own copy this is

        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            renderQueue = source.renderQueue;
            foreach (KeyValuePair<string, object> p in source.m_props) m_props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T get<T>(string key, T fallback) { return m_props.TryGetValue(key, out object v) && v is T t ? t : fallback; }

        public bool HasProperty(string name) { return m_props.ContainsKey(name) || m_props.ContainsKey(name + "_ST"); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)get(name, 0f); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { m_props[name] = value; }
        public Vector4 GetVector(string name) { return get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST.offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return get(name + "_ST.offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST.scale"] = value; }
        public Vector2 GetTextureScale(string name) { return get(name + "_ST.scale", Vector2.one); }
    }
}
