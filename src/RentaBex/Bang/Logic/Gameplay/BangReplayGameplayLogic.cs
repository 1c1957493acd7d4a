/*
 * Replays a stored Bang game. Init keeps the persisted state aside and seeds the turn order from
 * the seat ids. It then starts a coroutine that appends every stored event to the live state
 * before setting the game outcome.
 */
using System;
using System.Collections;
using System.Linq;
using Assets.Code.Domain.Events;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.WelviNor.Plugin.Domain.GameState;
using UnityEngine;

namespace RentaBex.Bang.Logic.Gameplay
{
    [Serializable]
    public class BangReplayGameplayLogic : BangGameplayLogicBase
    {
        private BangGameState ReplayGameState;

        public BangReplayGameplayLogic(Assets.Code.Model.Persistence.BangPersistence persistence) : base(null,
            persistence)
        {
        }

        public override void Init()
        {
            base.Init();

            ReplayGameState = Persistence.GameState;

            GameState.NextPlayers = GameState.PlayerSeats.ConvertAll(ps => ps.LocalId);

            CoroutineManager.StartCoroutine(StartReplay());
        }

        IEnumerator StartReplay()
        {
            foreach (var event_ in ReplayGameState.Events)
            {
                GameState.Events.Add(event_);
            }

            SetGameOutcome();

            yield return null;
        }

        /// <summary>
        /// Rotates the turn queue: the head becomes current and moves to the back. For example, [2,
        /// 3, 1] selects seat list position 1 and leaves [3, 1, 2], since indices are 1-based.
        /// </summary>
        private void StartNextPlayer()
        {
            var playerIndex = ListExtension.First(GameState.NextPlayers);
            GameState.NextPlayers.RemoveAt(0);
            GameState.NextPlayers.Add(playerIndex);
            CurrentPlayerSeat = GameState.PlayerSeats[playerIndex - 1];
        }
    }
}
