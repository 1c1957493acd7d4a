/*
 * Copies a world transform's position and rotation, plus offsets, onto this object in edit mode
 * too; with DeactivateAtFirstUpdate set, this happens only once.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PlaceElementAtWorldPosition : MonoBehaviour
{

    public Vector3 OffsetPosition;
    public Vector3 OffsetRotation;

    public bool DeactivateAtFirstUpdate = true;

    private bool _isFirstUpdate = true;
    public Transform WorldElement;

    public void Update()
    {
        if (_isFirstUpdate || !DeactivateAtFirstUpdate)
        {
            _isFirstUpdate = false;

            transform.position = WorldElement.position + OffsetPosition;
            // Offsets add to each Euler angle: a target yaw of 90 with OffsetRotation.y 10 gives a
            // yaw of 100.
            transform.rotation = Quaternion.Euler(WorldElement.rotation.eulerAngles.x + OffsetRotation.x, WorldElement.rotation.eulerAngles.y + OffsetRotation.y, WorldElement.rotation.eulerAngles.z + OffsetRotation.z);
        }
    }
}
