/*
 * Declares an empty component with no fields or methods of its own.
 */
using Assets.Code.Model;
using UnityEngine;

public class JailUI : MonoBehaviour
{
    
}
