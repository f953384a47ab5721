// Stands in for Unity's Rigidbody2D: a body moved by Physics2D.Simulate at each fixed step.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public sealed class Rigidbody2D : Component
    {
        private Vector2 m_velocity;
        private float m_angularVelocity;
        private float m_drag;
        /// <summary>
        /// Angular drag is fixed at Unity's default of 0.05, and there is no angularDrag property
        /// to change it as there is in Unity.
        /// </summary>
        private const float AngularDrag = 0.05f;
        private float m_gravityScale = 1f;
        private float m_mass = 1f;
        private bool m_useAutoMass;
        private bool m_isKinematic;
        private Vector2 m_centerOfMass;
        private Vector2 m_force;
        private bool m_hasMovePosition;
        private Vector2 m_movePosition;
        private bool m_hasMoveRotation;
        private float m_moveRotation;

        public Vector2 velocity { get { return m_velocity; } set { m_velocity = value; } }
        public float angularVelocity { get { return m_angularVelocity; } set { m_angularVelocity = value; } }
        public float drag { get { return m_drag; } set { m_drag = value; } }
        public float gravityScale { get { return m_gravityScale; } set { m_gravityScale = value; } }
        public bool isKinematic { get { return m_isKinematic; } set { m_isKinematic = value; } }
        public Vector2 centerOfMass { get { return m_centerOfMass; } set { m_centerOfMass = value; } }
        public bool useAutoMass { get { return m_useAutoMass; } set { m_useAutoMass = value; } }

        // With useAutoMass the mass is the area of the attached colliders (density 1), else 1 if none.
        public float mass
        {
            get
            {
                if (!m_useAutoMass) return m_mass;
                float area = 0f;
                foreach (Collider2D c in GetComponentsInChildren<Collider2D>())
                    if (c.attachedRigidbody == this) area += c.area();
                return area > 0f ? area : 1f;
            }
            set { m_mass = Mathf.Max(value, 0.0001f); }
        }

        public Vector2 position { get { return transform.position; } }
        public float rotation { get { return transform.rotation.eulerAngles.z; } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }

        // A force acts over the next step; an impulse changes the velocity at once.
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (m_isKinematic) return;
            if (mode == ForceMode2D.Impulse) m_velocity += force / mass;
            else m_force += force;
        }

        public void AddRelativeForce(Vector2 relativeForce) { AddRelativeForce(relativeForce, ForceMode2D.Force); }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
        {
            AddForce(Physics2D.rotate(relativeForce, rotation), mode);
        }

        public void MovePosition(Vector2 position) { m_hasMovePosition = true; m_movePosition = position; }
        public void MoveRotation(float angle) { m_hasMoveRotation = true; m_moveRotation = angle; }

        // One fixed step: gravity, forces and drag for a dynamic body, then the move.
        internal void integrate(float dt)
        {
            if (!m_isKinematic)
            {
                m_velocity += (Physics2D.gravity * m_gravityScale + m_force / mass) * dt;
                m_velocity *= 1f / (1f + m_drag * dt);
                m_angularVelocity *= 1f / (1f + AngularDrag * dt);
            }
            m_force = Vector2.zero;
            Transform t = transform;
            Vector3 p = t.position;
            Vector2 np = m_hasMovePosition ? m_movePosition : (Vector2)p + m_velocity * dt;
            t.position = new Vector3(np.x, np.y, p.z);
            float angle = m_hasMoveRotation ? m_moveRotation : rotation + m_angularVelocity * dt;
            if (m_hasMoveRotation || m_angularVelocity != 0f) t.rotation = Quaternion.Euler(0f, 0f, angle);
            m_hasMovePosition = m_hasMoveRotation = false;
        }
    }
}
