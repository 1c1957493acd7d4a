/*
 * Plays the shoot sound through SoundManager whenever particles of the attached ParticleSystem
 * enter one of its trigger colliders.
 */
using Assets.Code.Manager;
using System.Collections.Generic;
using UnityEngine;


[RequireComponent(typeof(ParticleSystem))]
public class ParticlesCallback : MonoBehaviour
{
    public ParticleSystem ParticleSystem;
    public AudioClip AudioClip;

    public void Reset()
    {
        ParticleSystem = GetComponent<ParticleSystem>();
    }

    List<ParticleSystem.Particle> _enter = new List<ParticleSystem.Particle>();

    private void OnParticleTrigger()
    {
        int numEnter = ParticleSystem.GetTriggerParticles(ParticleSystemTriggerEventType.Enter, _enter);

        // One sound plays per callback, however many particles entered during that call.
        if (numEnter > 0)
        {
            SoundManager.Instance.PlayShoot();
        }
    }
}
