// Stands in for Unity's 2D colliders: Collider2D and its Box, Circle, Polygon and Edge shapes.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        private bool m_IsTrigger;
        private Vector2 m_Offset;

        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        public bool IsTouchingLayers(int layerMask = Physics2D.AllLayers)
        {
            return Physics2D.touching(this, c => ((1 << c.gameObject.layer) & layerMask) != 0);
        }

        // The shape in world space (null: no shape), and its area in world units for auto mass.
        internal virtual Shape2D worldShape() { return null; }
        internal virtual float area() { return 0f; }

        internal Vector2 toWorld(Vector2 local) { return transform.TransformPoint(local + m_Offset); }

        internal Vector2 worldScale()
        {
            Vector3 s = transform.lossyScale;
            return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y));
        }

        internal Shape2D polygonShape(IList<Vector2[]> paths, bool closed)
        {
            Shape2D shape = new Shape2D { closed = closed };
            foreach (Vector2[] path in paths)
            {
                Vector2[] w = new Vector2[path.Length];
                for (int i = 0; i < path.Length; i++) w[i] = toWorld(path[i]);
                if (w.Length > 0) shape.paths.Add(w);
            }
            return shape.paths.Count > 0 ? shape.finish() : null;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        private Vector2 m_Size = Vector2.one;

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        internal override Shape2D worldShape()
        {
            Vector2 h = m_Size * 0.5f;
            return polygonShape(new[] { new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) } }, true);
        }

        internal override float area() { Vector2 s = worldScale(); return m_Size.x * s.x * m_Size.y * s.y; }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        private float m_Radius = 0.5f;

        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        internal override Shape2D worldShape()
        {
            Vector2 s = worldScale();
            return new Shape2D { circle = true, center = toWorld(Vector2.zero), radius = m_Radius * Mathf.Max(s.x, s.y) }.finish();
        }

        internal override float area() { Vector2 s = worldScale(); float r = m_Radius * Mathf.Max(s.x, s.y); return Mathf.PI * r * r; }
    }

    public sealed class PolygonCollider2D : Collider2D
    {
        private Vector2[] m_Points = new Vector2[0];

        // Copied in and out, so copies of the collider never share an edit.
        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = (Vector2[])value.Clone(); } }

        internal override Shape2D worldShape() { return polygonShape(new[] { m_Points }, true); }

        internal override float area()
        {
            Shape2D shape = worldShape();
            return shape == null ? 0f : Mathf.Abs(Shape2D.signedArea(shape.paths[0]));
        }
    }

    public sealed class EdgeCollider2D : Collider2D
    {
        private Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

        public Vector2[] points { get { return (Vector2[])m_Points.Clone(); } set { m_Points = (Vector2[])value.Clone(); } }

        internal override Shape2D worldShape() { return polygonShape(new[] { m_Points }, false); }
    }
}
