/*
 * Plays and stops named particle systems taken from an inspector-filled dictionary. Each name maps
 * to one ParticleSystem instance, which is reparented rather than instantiated. Starting a name
 * under a new parent therefore moves it away from wherever it played before. Anchors are found by
 * name in the given hierarchy and can be redirected by a ParticleAnchor component.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class ParticlesManager : SerializedMonoBehaviour {

    public static ParticlesManager Instance;
    public Dictionary<string, ParticleSystem> ParticleSystems;

    private void OnEnable()
    {
        Instance = this;
    }

    public void StartParticles(Transform parent, string particlesName)
    {
        if (ParticleSystems.ContainsKey(particlesName))
        {
            // The anchor is the descendant named after the particles. When no such descendant
            // exists, a warning is logged and the particles attach to the parent itself.
            Transform anchor = parent.FindChildRecursively(particlesName);
            if (anchor == null)
            {
                Debug.LogWarning("No anchor found for " + particlesName, this);
                anchor = parent;
            }
            
            var anchorParticle = anchor.GetComponent<ParticleAnchor>();

            // A ParticleAnchor redirects the particles to a child named "AnchorParticle_<name>"
            // under TransformParentName. That child is created once and then reused. Its local
            // pose is overwritten from the anchor component after the particles are attached.
            if (anchorParticle != null)
            {
                var transformParent = parent.FindChildRecursively(anchorParticle.TransformParentName);
                if (transformParent == null)
                {
                    Debug.LogWarning("ParticleAnchor is Set but " + anchorParticle.TransformParentName + " is not found", this);
                }
                else
                {
                    var particleEmplacementName = "AnchorParticle_" + particlesName;
                    //avoid particles recreation
                    Transform particleEmplacement = transformParent.Find(particleEmplacementName);
                    if (particleEmplacement == null)
                    {
                        particleEmplacement = new GameObject(particleEmplacementName).transform;
                        particleEmplacement.SetParent(transformParent, false);
                    }

                    anchor = particleEmplacement;
                }
            }

            ParticleSystem prefabParticle = ParticleSystems[particlesName];
            // Parenting with worldPositionStays false keeps the particle object's local offset
            // relative to the new anchor.
            prefabParticle.transform.SetParent(anchor, false);
            if (anchorParticle != null)
            {
                anchor.localPosition = anchorParticle.LocalPosition;
                anchor.localRotation = anchorParticle.LocalRotation;
            }
            prefabParticle.gameObject.SetActive(true);
            prefabParticle.Play(true);
        }
        else Debug.LogError("Particles " + particlesName + " not found", parent);
    }

    public void StopParticles(Transform parent, string particlesName)
    {
        if (ParticleSystems.ContainsKey(particlesName))
        {
            // Stops the single stored system wherever it is attached. StopEmitting lets particles
            // already alive finish, and parent is used only as log context.
            ParticleSystems[particlesName].Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }
        else Debug.LogError("Particles " + particlesName + " not found", parent);
    }

}
