/*
 * Holds a list of define strings that can be edited in the inspector and that also runs in edit
 * mode.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[ExecuteInEditMode]
public class DefineManager : SerializedMonoBehaviour
{
    public List<string> Defines;
}
