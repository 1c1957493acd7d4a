/*
 * Sets Unity's multi-touch input flag from an inspector toggle in Awake.
 */
using UnityEngine;

public class MultiTouch : MonoBehaviour
{

    public bool EnableMultiTouch = true;

    void Awake()
    {
        Input.multiTouchEnabled = EnableMultiTouch;
    }
}
