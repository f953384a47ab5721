// Engine stand-in: UnityEngine Mesh and MeshFilter (the mesh data set on them; arrays are copied in and out as in Unity).
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_vertices = new Vector3[0];
        private Vector3[] m_normals = new Vector3[0];
        private Vector4[] m_tangents = new Vector4[0];
        private Vector2[] m_uv = new Vector2[0];
        private Color[] m_colors = new Color[0];
        private int[] m_triangles = new int[0];

        internal MeshFilter m_owner;   // the filter whose own copy this is

        public Mesh() { }

        private static T[] copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

        public Vector3[] vertices { get { return copy(m_vertices); } set { m_vertices = copy(value); RecalculateBounds(); } }
        public Vector3[] normals { get { return copy(m_normals); } set { m_normals = copy(value); } }
        public Vector4[] tangents { get { return copy(m_tangents); } set { m_tangents = copy(value); } }
        public Vector2[] uv { get { return copy(m_uv); } set { m_uv = copy(value); } }
        public Color[] colors { get { return copy(m_colors); } set { m_colors = copy(value); } }
        public int[] triangles { get { return copy(m_triangles); } set { m_triangles = copy(value); RecalculateBounds(); } }
        public int vertexCount { get { return m_vertices.Length; } }
        public Bounds bounds { get; set; }

        public void Clear()
        {
            m_vertices = new Vector3[0]; m_normals = new Vector3[0]; m_tangents = new Vector4[0];
            m_uv = new Vector2[0]; m_colors = new Color[0]; m_triangles = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_vertices.Length == 0) { bounds = new Bounds(); return; }
            Bounds b = new Bounds(m_vertices[0], Vector3.zero);
            foreach (Vector3 v in m_vertices) b.Encapsulate(v);
            bounds = b;
        }

        internal Mesh duplicate()
        {
            Mesh m = new Mesh { name = name + " Instance" };
            m.m_vertices = copy(m_vertices); m.m_normals = copy(m_normals); m.m_tangents = copy(m_tangents);
            m.m_uv = copy(m_uv); m.m_colors = copy(m_colors); m.m_triangles = copy(m_triangles);
            m.bounds = bounds;
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_mesh;

        public Mesh sharedMesh { get { return m_mesh; } set { m_mesh = value; } }

        // the first access gives this filter its own copy of the shared mesh, as in play mode
        public Mesh mesh
        {
            get
            {
                if (m_mesh == null || !ReferenceEquals(m_mesh.m_owner, this))
                    mesh = m_mesh != null ? m_mesh.duplicate() : new Mesh();
                return m_mesh;
            }
            set { m_mesh = value; if (value != null) value.m_owner = this; }
        }
    }
}
