/*
 * After a duel, checks the two players named by the last TurnEndedEvent: first the one needing a
 * response, then the first of the others. The first of them with an IWhenPlayCardOutOfTurn ability
 * is chosen. That player draws one card for each DiscardCardsEvent they logged after the last
 * PlayCardOnPlayerEvent.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Events;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Characters;
using Assets.Code.Model.Characters.IBehaviours;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using UnityEngine;

public class EndOfDuelCardAction : ISpecificCardAction
{
    public IEnumerator ApplyCardAction(Player currentPlayer)
    {
        var players = GameplayLogic.GetPlayers();
        var lastTurnEndedEvent =
            GameplayLogic.GameState.Events.FindLast(e => e is TurnEndedEvent) as TurnEndedEvent;

        // A TurnEndedEvent must exist and NeedResponseOfOtherPlayers must be non-empty, or these
        // lookups throw.
        var player1 = players.Find(p => p.Index == lastTurnEndedEvent.NeedResponseFromPlayer);
        var player2 = players.Find(p => p.Index == lastTurnEndedEvent.NeedResponseOfOtherPlayers[0]);

        Player playerWhenPlayCardOutOfTurn = null;
        IWhenPlayCardOutOfTurn whenPlayCardOutOfTurn = player1.GetAbility<IWhenPlayCardOutOfTurn>();

        if (whenPlayCardOutOfTurn != null)
        {
            playerWhenPlayCardOutOfTurn = player1;
        }
        else
        {
            whenPlayCardOutOfTurn = player2.GetAbility<IWhenPlayCardOutOfTurn>();

            if (whenPlayCardOutOfTurn != null)
            {
                playerWhenPlayCardOutOfTurn = player2;
            }
        }

        if (whenPlayCardOutOfTurn != null)
        {
            // With no PlayCardOnPlayerEvent this is -1, so every discard event of that player
            // counts. Example: three discard events after the duel card mean three cards drawn.
            var indexPlayCardDuel = GameplayLogic.GameState.Events.FindLastIndex(e => e is PlayCardOnPlayerEvent);
            var numberOfDiscards = GameplayLogic.GameState.Events.FindAll(e =>
                e is DiscardCardsEvent && ((DiscardCardsEvent) e).PlayerLocalID == playerWhenPlayCardOutOfTurn.Index &&
                GameplayLogic.GameState.Events.IndexOf(e) > indexPlayCardDuel).Count;
            GameplayLogic.CreateEventDrawCards(playerWhenPlayCardOutOfTurn.Index, numberOfDiscards);
            yield return GameplayLogic.DistributeCards(numberOfDiscards, playerWhenPlayCardOutOfTurn.Index);
        }

        yield return null;
    }
}
