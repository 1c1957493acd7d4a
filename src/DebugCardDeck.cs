/*
 * Serialized asset holding a list of card data, each shown inline in the inspector.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu]
public class DebugCardDeck : Sirenix.OdinInspector.SerializedScriptableObject
{
    [InlineEditor(InlineEditorModes.GUIOnly)]
    public List<DataCard> Cards = new List<DataCard>();
}
