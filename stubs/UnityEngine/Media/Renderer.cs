// Engine stand-in: UnityEngine renderers (Renderer, MeshRenderer, SpriteRenderer, TrailRenderer): what is set on them, nothing drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];

        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
        }

        // a renderer works on its own copies of its shared materials once it asks for them, as in play mode
        public Material material
        {
            get { own(); return sharedMaterial; }
            set { sharedMaterial = value; if (value != null) value.m_owner = this; }
        }

        private void own()
        {
            for (int i = 0; i < m_materials.Length; i++)
                if (m_materials[i] != null && !ReferenceEquals(m_materials[i].m_owner, this))
                    m_materials[i] = new Material(m_materials[i]) { name = m_materials[i].name + " (Instance)", m_owner = this };
        }

        // world-space box of what the renderer shows
        public Bounds bounds { get { return worldBounds(localBounds); } }

        internal virtual Bounds localBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        internal Bounds worldBounds(Bounds local)
        {
            Transform t = transform;
            Vector3 lo = local.min, hi = local.max;
            Bounds b = new Bounds(t.TransformPoint(lo), Vector3.zero);
            for (int i = 1; i < 8; i++)
                b.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
            return b;
        }
    }

    public class MeshRenderer : Renderer
    {
        internal override Bounds localBounds
        {
            get
            {
                MeshFilter f = GetComponent<MeshFilter>();
                return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : base.localBounds;
            }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        internal override Bounds localBounds { get { return sprite != null ? sprite.bounds : base.localBounds; } }
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        /// <summary>
        /// Clear does nothing because this stub records no trail points, whereas Unity removes the
        /// points laid down so far.
        /// </summary>
        public void Clear() { }
    }
}
