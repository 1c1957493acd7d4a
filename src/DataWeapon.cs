/*
 * Serialized asset grouping a weapon prefab, a sound clip, a particle prefab and a rifle flag.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class DataWeapon : Sirenix.OdinInspector.SerializedScriptableObject
{
    public Transform WeaponPrefab;

    public AudioClip Sound;

    public Transform ParticlePrefab;

    public bool IsRiffle;
}
