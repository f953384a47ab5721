// Engine stand-in: UnityEngine ParticleSystem (play state and the settings set on it; no particles are simulated).
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        public struct MinMaxGradient
        {
            public Color colorMin;
            public Color colorMax;
            public MinMaxGradient(Color color) { colorMin = color; colorMax = color; }
            public MinMaxGradient(Color min, Color max) { colorMin = min; colorMax = max; }
            public Color color { get { return colorMax; } set { colorMin = value; colorMax = value; } }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        // modules are views onto their system, as in Unity: setting a member of a copy sets the system
        public struct MainModule
        {
            private readonly ParticleSystem m_system;
            internal MainModule(ParticleSystem system) { m_system = system; }
            public MinMaxGradient startColor { get { return m_system.m_startColor; } set { m_system.m_startColor = value; } }
            public MinMaxCurve startSpeed { get { return m_system.m_startSpeed; } set { m_system.m_startSpeed = value; } }
            public bool loop { get { return m_system.m_loop; } set { m_system.m_loop = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_system;
            internal ColorOverLifetimeModule(ParticleSystem system) { m_system = system; }
            public bool enabled { get { return m_system.m_colorOverLifetimeEnabled; } set { m_system.m_colorOverLifetimeEnabled = value; } }
            public MinMaxGradient color { get { return m_system.m_colorOverLifetime; } set { m_system.m_colorOverLifetime = value; } }
        }

        private MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        private MinMaxCurve m_startSpeed = new MinMaxCurve(5f);
        private bool m_loop = true;
        private bool m_colorOverLifetimeEnabled;
        private MinMaxGradient m_colorOverLifetime = new MinMaxGradient(Color.white);
        private bool m_playing = true;   // plays on awake
        private bool m_paused;

        public MainModule main { get { return new MainModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        [Obsolete("startColor property is deprecated. Use main.startColor instead.")]
        public Color startColor { get { return m_startColor.color; } set { m_startColor = value; } }
        [Obsolete("startSpeed property is deprecated. Use main.startSpeed instead.")]
        public float startSpeed { get { return m_startSpeed.constant; } set { m_startSpeed = value; } }

        public bool isPlaying { get { return m_playing && !m_paused; } }
        public bool isPaused { get { return m_paused; } }
        public bool isStopped { get { return !m_playing; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { m_playing = true; m_paused = false; }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren) { if (m_playing) m_paused = true; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { m_playing = false; m_paused = false; }
    }
}
