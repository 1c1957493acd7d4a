/*
 * Aligns the object once at Start, also in edit mode, with the camera's forward and up axes; Reset
 * picks the main camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CameraFacingBillboard : MonoBehaviour
{
    public Camera Camera;

    void Reset()
    {
        Camera = Camera.main;
    }

    void Start()
    {
        transform.LookAt(transform.position + Camera.transform.rotation * Vector3.forward,
            Camera.transform.rotation * Vector3.up);
    }
}
