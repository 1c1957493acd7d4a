/*
 * Holds the card-game state as plain fields: the player list, card lists tracked by integer index,
 * per-player hand, reserve and played-card lists keyed by Player, and the current play event, a
 * progression value and a turn counter. The attributes only change how the fields appear in the
 * editor inspector. Init resets the per-player dictionaries, the player list, the current event
 * and the turn counter, so it has to run before a new game fills them again.
 */
using Assets.Code.Domain.Events;
using Assets.Code.Model;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using Assets.Code.Domain.Cards;

namespace Assets.Code.Logic.Engine
{
    public class BangComputation
    {
        [HideInInspector]
        public Player CurrentPlayer;

        [HideReferenceObjectPicker]
        public List<Player> Players = new List<Player>();
        [FoldoutGroup("DataCards", false)]
        public List<DataCard> DataCardsInPile = new List<DataCard>();
        [FoldoutGroup("DataCards")]
        public List<int> CardsIndexInPile = new List<int>();
        [FoldoutGroup("DataCards")]
        public List<int> CardsIndexInDiscardPile = new List<int>();

        [FoldoutGroup("DataCards")]
        public List<int> CardsIndexInDebugPick = new List<int>();

        [FoldoutGroup("Player Cards", false)]
        public Dictionary<Player, List<CardIndexTurn>> PlayerCardsInHand = new Dictionary<Player, List<CardIndexTurn>>();
        [FoldoutGroup("Player Cards")]
        public Dictionary<Player, List<CardIndexTurn>> PlayerCardsInReserve = new Dictionary<Player, List<CardIndexTurn>>();
        [FoldoutGroup("Played cards")]
        public Dictionary<Player, List<PlayedCardIndexTurn>> LastPlayedCards = new Dictionary<Player, List<PlayedCardIndexTurn>>();

        [FoldoutGroup("Played cards")]
        public PlayCardEvent CurrentPlayedCardEvent = null;

        [FoldoutGroup("Played cards", false)]
        public List<int> LastDrawForAllCards = new List<int>();

        public int ProgressionValue = 0;
        public int TurnIndex = 0;

        /// <summary>
        /// Assigns new empty instances instead of clearing the old ones, so any other holder of the
        /// old references keeps the old contents. CurrentPlayer, DataCardsInPile, the index lists,
        /// LastDrawForAllCards and ProgressionValue keep their values.
        /// </summary>
        public void Init(BangGameState gameState)
        {
            PlayerCardsInHand = new Dictionary<Player, List<CardIndexTurn>>();
            PlayerCardsInReserve = new Dictionary<Player, List<CardIndexTurn>>();
            LastPlayedCards = new Dictionary<Player, List<PlayedCardIndexTurn>>();
            Players = new List<Player>();
            CurrentPlayedCardEvent = null;
            TurnIndex = 0;
        }
    }

    /// <summary>
    /// Pairs a card index with a turn number, as stored in the hand and reserve lists. It is a
    /// struct, so an entry read from a list is a copy, and editing that copy leaves the list
    /// unchanged.
    /// </summary>
    public struct CardIndexTurn
    {
        [HorizontalGroup("Group1")]
        public int Index;
        [HorizontalGroup("Group1")]
        public int Turn;

        public CardIndexTurn(int index, int turn)
        {
            Index = index;
            Turn = turn;
        }
    }

    /// <summary>
    /// Adds to the index and turn pair the id of the targeted player and the card context of the
    /// play.
    /// </summary>
    public struct PlayedCardIndexTurn
    {
        public int Index;
        public int Turn;
        public int TargetPlayerId;
        public CardContext CardContext;

        public PlayedCardIndexTurn(int index, int turn, int targetPlayerId, CardContext cardContext)
        {
            Index = index;
            Turn = turn;
            TargetPlayerId = targetPlayerId;
            CardContext = cardContext;
        }
    }


}
