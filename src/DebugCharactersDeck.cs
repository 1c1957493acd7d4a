/*
 * Serialized asset holding a list of character data, starting empty, each shown inline in the
 * inspector.
 */
using Assets.Code.Data;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class DebugCharactersDeck : Sirenix.OdinInspector.SerializedScriptableObject
{
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public List<DataCharacter> Characters = new List<DataCharacter>();   
}
