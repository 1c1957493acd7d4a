/*
 * Decides whether a card is available in a context and which card to use instead.
 */
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;

public interface ICardModifier
{
    bool GetCardAvailability(Card card, CardContext cardContext);
    Card GetCard(Card card, CardContext cardContext);
}
