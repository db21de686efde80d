using UnityEngine;
using yaga.code.engine;

/// <summary>
/// Kills breath particles that travel farther than MaxDistance from this object, limiting the
/// flame's reach.
/// </summary>
[RequireComponent(typeof(ParticleSystem))]
public class SamovilaFireBreathParticles : YagaBehaviour
{

    [HideInInspector] public float MaxDistance;
    public float m_Drift = .01f;

    ParticleSystem m_System;
    ParticleSystem.Particle[] m_Particles;

    void LateUpdate()
    {
        InitializeIfNeeded();

        // GetParticles is allocation free because we reuse the m_Particles buffer between updates
        int numParticlesAlive = m_System.GetParticles(m_Particles);

        // Change only the particles that are alive
        for (int i = 0; i < numParticlesAlive; i++)
        {
            // Distance is measured in 2D, so depth is ignored.
            if(Vector2.Distance(m_Particles[i].position, transform.position) > MaxDistance)
            {
                // Zero remaining lifetime makes the system remove the particle on its next update.
                m_Particles[i].remainingLifetime = 0;
            }
        }

        // Apply the particle changes to the particle system
        m_System.SetParticles(m_Particles, numParticlesAlive);
    }

    void InitializeIfNeeded()
    {
        if (m_System == null)
            m_System = GetComponent<ParticleSystem>();

        // The buffer grows only when maxParticles rises, so GetParticles never needs more room
        // than it has.
        if (m_Particles == null || m_Particles.Length < m_System.main.maxParticles)
            m_Particles = new ParticleSystem.Particle[m_System.main.maxParticles];
    }
}
