/*
 * Serialized asset of placement settings on a slice: angle and radius fractions limited by
 * inspector ranges, offsets, look flags and two curves.
 */
using UnityEngine;

[System.Serializable]
[CreateAssetMenu]
public class DataPositionOnSlice : Sirenix.OdinInspector.SerializedScriptableObject
{
    [Range(-1f, 1f)]
    public float PercentAngle;
    [Range(0f, 2f)]
    public float PercentRadius;

    public Vector3 OffsetPosition;
    public Vector3 OffsetRotation;

    public bool LookToCenter;
    public bool LookToPlayer;

    /// <summary>
    /// Both curves start as flat lines at zero over 0 to 360 and -180 to 180.
    /// </summary>
    public AnimationCurve RadiusPerAngle = AnimationCurve.Linear(0, 0, 360, 0);
    public AnimationCurve PercentAnglePerPerAngle = AnimationCurve.Linear(-180, 0, 180, 0);
}
