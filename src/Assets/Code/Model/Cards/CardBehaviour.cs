/*
 * Empty abstract base for card behaviour types, used as the type constraint in Card.Is.
 */
using System;

namespace Assets.Code.Model.Cards
{
    [Serializable]
    public abstract class CardBehaviour
    {
    
    }
}
