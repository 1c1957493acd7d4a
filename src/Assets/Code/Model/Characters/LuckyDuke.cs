/*
 * Runs a slot machine draw for the card that calls for one, with up to two tries. Each try picks a
 * card from the slot zone. A try succeeds when some range in valuesSuccess has the same Value and
 * a point span containing the card's Point. The boolean result is yielded last for the caller to
 * read.
 */
using System.Collections;
using System.Collections.Generic;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model.Characters.IBehaviours;
using Assets.Code.Domain.Cards;
using Assets.Code.Model.Cards;
using UnityEngine;

namespace Assets.Code.Model.Characters
{
    public class LuckyDuke : CharacterBehaviour, IWhenSlotMachine
    {
        public IEnumerator ApplyAbility(Player player, Card activeCard, List<CardValueRange> valuesSuccess)
        {
            LogAbility<IWhenSlotMachine>(player);

            bool continueSlotMachine = true;
            int count = 0;
            bool isSuccess = false;

            yield return GameplayLogic.ShowSlotMachine(activeCard);

            while (continueSlotMachine)
            {
                count++;
                GameplayLogic.CreateEventDrawCardSlotMachine(player.Index);
                Card pickedCard = GameplayLogic.GetNextRandomCard(CardZone.Slot);
                
                // Bounds are inclusive: a range from 2 to 9 accepts both a 2 and a 9.
                isSuccess = valuesSuccess.Exists(v => v.Value == pickedCard.Value && v.MinimumPoint <= pickedCard.Point && v.MaximumPoint >= pickedCard.Point);
                yield return GameplayLogic.ShowCardSlotMachine(pickedCard, isSuccess);

                Debug.Log(string.Format("<b>{0}</b> Slot machine : {1}.{2} - {3}",
                    player.Name,
                    pickedCard.Value,
                    pickedCard.Point,
                    isSuccess ? "Success" : "Failure"));
                
                // The effect is shown only after a failed first try, since that is when the second
                // try is used.
                if (!isSuccess && count == 1)
                {
                    yield return ShowAbilityEffect(player);
                }
                
                // A failure then a success ends after two tries with true; two failures end with
                // false.
                if (isSuccess || count == 2)
                {
                    continueSlotMachine = false;
                }
            }
            
            yield return isSuccess;
        }
    }
}
