// Stand-in for the Unity engine's ParticleSystem: it plays (from when its object is active, as play on awake does) and
// stops, and holds the particles it is given; it emits none of its own.
using System;
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] int m_MaxParticles = 1000;
        Particle[] particles = new Particle[0];
        bool playing;

        public struct Particle
        {
            public Vector3 position { get; set; }
            public float remainingLifetime { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem system;

            internal MainModule(ParticleSystem system) { this.system = system; }

            public int maxParticles { get => system.m_MaxParticles; set => system.m_MaxParticles = value; }
        }

        public MainModule main => new MainModule(this);

        public bool isPlaying => playing;

        public void Play(bool withChildren = true) => playing = true;

        public void Stop() => playing = false;

        /// <summary>A system plays when its object becomes active (play on awake, the engine's default) and stops when it goes inactive.</summary>
        internal override void OnEngineEnable() => playing = true;

        internal override void OnEngineDisable() => playing = false;

        public int GetParticles(Particle[] particles)
        {
            int n = Math.Min(particles.Length, this.particles.Length);
            Array.Copy(this.particles, particles, n);
            return n;
        }

        /// <summary>Keeps the first size particles; those with no lifetime left are gone, as at the engine's next update.</summary>
        public void SetParticles(Particle[] particles, int size) =>
            this.particles = particles.Take(size).Where(p => p.remainingLifetime > 0f).ToArray();
    }
}
