// Stand-in for Unity's UnityEngine.ParticleSystem (with its enums and trigger extension): emits no particles, keeps play state.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public enum ParticleSystemTriggerEventType
    {
        Inside = 0,
        Outside = 1,
        Enter = 2,
        Exit = 3
    }

    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
        }

        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true)
        {
            isPlaying = true;
        }

        public void Stop(bool withChildren = true, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            isPlaying = false;
        }

        public void Pause(bool withChildren = true)
        {
            isPlaying = false;
        }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetTriggerParticles(this ParticleSystem ps, ParticleSystemTriggerEventType type, List<ParticleSystem.Particle> particles)
        {
            particles.Clear();
            return 0;
        }
    }
}
