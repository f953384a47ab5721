// Engine stand-in: UnityEngine AudioClip and AudioSource (no sound; a source plays for its clip's length of game time).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        private float m_length = 1f;

        public AudioClip() { }

        public float length { get { return m_length; } }
    }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_clip;
        private bool m_playing;
        private bool m_paused;
        private float m_startAt;    // game time at which the clip runs from m_from
        private float m_from;
        private float m_pausedAt;
        private float m_time;

        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;

        public AudioClip clip
        {
            get { return m_clip; }
            set { if (!ReferenceEquals(m_clip, value)) { m_playing = false; m_paused = false; } m_clip = value; }
        }

        private float position { get { return m_paused ? m_pausedAt : m_from + Mathf.Max(0f, Time.time - m_startAt); } }

        public bool isPlaying
        {
            get { return m_playing && !m_paused && m_clip != null && (loop || position < m_clip.length); }
        }

        public float time
        {
            get
            {
                if (!m_playing || m_clip == null) return m_time;
                float p = position;
                if (loop) return Mathf.Repeat(p, m_clip.length);
                return p < m_clip.length ? p : 0f;
            }
            set
            {
                m_time = value;
                if (m_playing) { m_from = value; m_startAt = Time.time; m_pausedAt = value; }
            }
        }

        public void Play() { PlayDelayed(0f); }

        public void PlayDelayed(float delay)
        {
            if (m_clip == null) return;
            m_from = m_time;
            m_startAt = Time.time + delay;
            m_playing = true;
            m_paused = false;
        }

        public void Pause()
        {
            if (!m_playing || m_paused) return;
            m_pausedAt = position;
            m_paused = true;
        }

        public void UnPause()
        {
            if (!m_paused) return;
            m_from = m_pausedAt;
            m_startAt = Time.time;
            m_paused = false;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_time = 0f;
        }
    }
}
