// Engine stand-in: UnityEngine ParticleSystem (the settings set on it; no particles are simulated).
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
        public struct ColorOverLifetimeModule
        {
            private readonly ParticleSystem m_system;
            internal ColorOverLifetimeModule(ParticleSystem system) { m_system = system; }
            public MinMaxGradient color { get { return m_system.m_colorOverLifetime; } set { m_system.m_colorOverLifetime = value; } }
        }

        private MinMaxGradient m_startColor = new MinMaxGradient(Color.white);
        private MinMaxCurve m_startSpeed = new MinMaxCurve(5f);
        private MinMaxGradient m_colorOverLifetime = new MinMaxGradient(Color.white);

        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }

        [Obsolete("startColor property is deprecated. Use main.startColor instead.")]
        public Color startColor { get { return m_startColor.color; } set { m_startColor = value; } }
        [Obsolete("startSpeed property is deprecated. Use main.startSpeed instead.")]
        public float startSpeed { get { return m_startSpeed.constant; } set { m_startSpeed = value; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { }
    }
}
