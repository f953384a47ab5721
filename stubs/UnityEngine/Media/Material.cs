// Engine stand-in: UnityEngine Material and Shader (keep the properties set on them).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        public Shader() { }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        internal Renderer m_owner;   // the renderer whose own copy this is

        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, object> p in source.m_props) m_props[p.Key] = p.Value;
        }

        public Shader shader { get; set; }

        public void SetFloat(string name, float value) { m_props[name] = value; }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST.offset"] = value; }
    }
}
