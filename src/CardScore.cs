/*
 * Pairs a card with a target player, a tactic and a float score, plus lists of concerned players
 * and discarded cards. The tactic defaults to Offensive.
 */
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using System.Collections.Generic;

public class CardScore
{
    public Card Card;
    public Player TargetPlayer;
    public float Score;
    public TacticType Tactic;
    public string Comment;
    public bool AnonymousCard;
    public List<Player> ConcernedPlayers = new List<Player>();
    public List<Card> DiscardedCards = new List<Card>();

    public CardScore(Card card, Player targetPlayer, TacticType tacticType = TacticType.Offensive, Card discardedCard = null)
    {
        this.Card = card;
        this.TargetPlayer = targetPlayer;
        this.Tactic = tacticType;
        // The discarded card is added only when one is given, so the list stays empty otherwise.
        if (discardedCard != null)
        {
            this.DiscardedCards.Add(discardedCard);
        }
    }

    public override string ToString()
    {
        return Card.ToString();
    }
}
