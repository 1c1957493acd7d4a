/*
 * Card-play ability: CanApply filters the card, ApplyAbility runs as a coroutine, and
 * ReplaceCardAction flags whether it replaces the card's action.
 */
using System.Collections;
using Assets.Code.Model.Cards;

namespace Assets.Code.Model.Characters.IBehaviours
{
    internal interface IWhenPlayCard
    {
        bool CanApply(Card card);

        IEnumerator ApplyAbility(Player player, Card cardPlayed);

        bool ReplaceCardAction { get; }
    }
}
