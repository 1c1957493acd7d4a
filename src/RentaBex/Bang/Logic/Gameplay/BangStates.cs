using RentaBex.Bang.Logic;
using UnityEngine;

namespace RentaBex.Bang.Logic.Gameplay
{
    /// <summary>
    /// Member order sets the int values, so inserting a member shifts every value after it wherever
    /// they are stored as numbers.
    /// </summary>
    public enum BangStates
    {
        //Initial state
        NotInGame,
        InGame,

        // As a player, I can put cards on the right place on the table
        MainTurn,

        // As a player, I click on the card I want to play
        PlayingCard,

        EndOfTurn,

        // At the end of the turn, we need to select cards to discard to match the number
        // of cards in hand
        SelectCardsToDiscard,

        // As a player, I pick up a card that I want to play
        DragCard,

        ChoosePlayer,

        ReactionTurn,

        CardMoving,

        WaitingOtherPlayers,

        // Result of a game, where we show winners 
        GameOutcome,

        GameAborted,

        GameOver
    }
}
