// Engine stand-in: UnityEngine Camera (the view settings set on it; nothing is rendered).
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_aspect = -1f;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;

        // width over height: the screen's unless set
        public float aspect
        {
            get
            {
                if (m_aspect > 0f) return m_aspect;
                return Screen.height > 0 ? (float)Screen.width / Screen.height : 16f / 9f;
            }
            set { m_aspect = value; }
        }
    }
}
