/*
 * Holds a local position, a local rotation and the name of a parent transform as plain data. It
 * has no behaviour of its own.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class ParticleAnchor : MonoBehaviour
{
    public Vector3 LocalPosition;
    public Quaternion LocalRotation;
    [InfoBox("Name of the transform parent in Character", InfoMessageType.Info)]
    public string TransformParentName;
}
