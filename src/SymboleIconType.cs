/*
 * Pairs a SymboleCard and a TypeCard with a Sprite that is previewed in the inspector.
 */
using Assets.Code.Model.Cards;
using Sirenix.OdinInspector;
using UnityEngine;

public class SymboleIconType
{
    public SymboleCard Symbole;
    public TypeCard TypeCards;
    public bool IsLocal = false;
    [PreviewField]
    public Sprite Sprite;
}
