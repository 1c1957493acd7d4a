/*
 * Reaction to being hit for one character: it logs the ability and waits for its effect to play.
 * It then records a one-card draw event for the hit player and waits while that card is dealt.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Domain.Cards;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.Model.Characters.IBehaviours;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class BartCassidy : CharacterBehaviour, IWhenHitted
    {
        public bool OnlyIfNotMainPlayer
        {
            get { return false; }
        }

        public IEnumerator ApplyAbility(Player player, Player fromPlayer)
        {
            LogAbility<IWhenHitted>(player);

            yield return ShowAbilityEffect(player);
            GameplayManager.GameplayLogic.CreateEventDrawCards(player.Index, 1);
            yield return GameplayManager.GameplayLogic.DistributeCards(1);
        }
    }
}
