/*
 * Empty component that adds no fields or behaviour of its own.
 */
using UnityEngine;

public class SortingLayerExposed : MonoBehaviour
{
}
