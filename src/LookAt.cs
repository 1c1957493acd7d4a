/*
 * Rotates the object every frame, in edit mode as well, either toward ObjectToLookAt or to a fixed
 * direction, then applies Delta as an extra local Euler rotation.
 */
using Sirenix.OdinInspector;
using UnityEngine;

[ExecuteInEditMode]
public class LookAt : MonoBehaviour
{
    [ShowIf("LookAtObject", true)]
    public Transform ObjectToLookAt;

    [ShowIf("LookAtObject", true)]
    public Vector3 WorldUp;
    public Vector3 Delta;

    public bool LookAtObject = true;

    void Update()
    {
        if (LookAtObject)
        {
            // The direction runs from the target to this object, so local +Z points away from the
            // target.
            Vector3 direction = transform.position - ObjectToLookAt.transform.position;
            transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(Delta);
        }
        else
        {
            // This vector is (0, 0, 7), so LookRotation yields no rotation and only Delta takes
            // effect.
            Vector3 direction = -new Vector3(0, 0, -7);
            transform.rotation = Quaternion.LookRotation(direction) * Quaternion.Euler(Delta);
        }
        
    }

    private void OnValidate()
    {
       Update();   
    }
}
