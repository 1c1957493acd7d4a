/*
 * Plays the hand card matching DataCardBeer for the player: it reveals the card, records the play,
 * moves it to the active zone, grants one life in both the game state and the view, then discards
 * it. For any player other than the main player, it also ends the turn.
 */
using System.Collections;
using Assets.Code.Domain.Cards;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Sirenix.OdinInspector;
using UnityEngine;

public class BeerBeforeDeath : ISpecificCardAction
{
    public DataCard DataCardBeer;

    public IEnumerator ApplyCardAction(Player player)
    {
        var cardBeer = GameplayLogic.GetPlayerCards(player.Index, CardZone.Hands)
            .Find(c => c.DataCard == DataCardBeer);
        cardBeer.ShowBack = false;
        cardBeer.IsAvailable = true;
        GameplayLogic.CreateEventPlayCard(player.Index, cardBeer);
        yield return GameplayLogic.MoveCardToActive(cardBeer);
        GameplayLogic.CreateEventPlayerChangeLife(player.Index, 1);
        yield return GameViewManager.GameView.ChangeLife(player.Index, 1);
        yield return GameplayLogic.MoveCardToDiscard(cardBeer);

        if (player.Index != GameplayLogic.MainPlayer.Index)
        {
            yield return GameplayLogic.EndOfTurn();
        }
    }
}
