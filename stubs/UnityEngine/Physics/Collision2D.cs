// Stands in for Unity's 2D contact and query results: Collision2D, ContactPoint2D, RaycastHit2D.
namespace UnityEngine
{
    public struct ContactPoint2D
    {
        internal Vector2 m_point, m_normal;

        public Vector2 point { get { return m_point; } }
        // Points away from the collider that was hit, toward the receiving collider.
        public Vector2 normal { get { return m_normal; } }
    }

    public class Collision2D
    {
        internal Collider2D m_collider;
        internal ContactPoint2D[] m_contacts;

        public Rigidbody2D rigidbody { get { return m_collider.attachedRigidbody; } }
        public GameObject gameObject { get { Rigidbody2D rb = rigidbody; return rb != null ? rb.gameObject : m_collider.gameObject; } }
        public ContactPoint2D[] contacts { get { return m_contacts; } }
    }

    public struct RaycastHit2D
    {
        internal Collider2D m_collider;
        internal Vector2 m_point, m_normal;
        internal float m_distance;

        public Collider2D collider { get { return m_collider; } }
        public Vector2 point { get { return m_point; } }
        public Vector2 normal { get { return m_normal; } }
        public float distance { get { return m_distance; } }
    }
}
