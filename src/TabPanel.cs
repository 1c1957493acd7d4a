/*
 * Two card UI enums. CardUIStatus steps a card item from Normal through highlighting, focus and
 * selection to Moving. TacticType sorts cards into offensive, support, defensive or equipment,
 * each with an explicit integer value from 0 to 3.
 */
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.View.Game.UI;
using DG.Tweening;
using TMPro;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public enum CardUIStatus
{
    Normal = 0,
    PreHighlighted = 1,
    Highlighted = 2,
    Focused = 3,
    Selected = 4,
    Moving = 5,
}

public enum TacticType : int
{
    Offensive = 0,
    Support = 1,
    Defensive = 2,
    Equipment = 3
}
