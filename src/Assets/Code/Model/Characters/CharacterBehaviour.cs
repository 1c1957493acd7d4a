/*
 * Base for character abilities: it writes a debug log line naming the player, the concrete class
 * and the ability interface, and it plays a player's ability effect.
 */
using System.Collections;
using RentaBex.Common.Plugin.Manager.Coroutine;
using Assets.Code.Manager;
using Sirenix.Serialization;
using UnityEngine;

namespace Assets.Code.Model.Characters
{

    public class CharacterBehaviour
    {
        public void LogAbility<T>(Player player)
        {
            Debug.Log($"<b>{player.Name}</b> <i>({GetType().Name})</i> Apply his ability : {typeof(T).Name}");
        }

        public IEnumerator ShowAbilityEffect(Player player, bool executeInCoroutine = false)
        {
            // With executeInCoroutine set, the effect runs on CoroutineManager and this enumerator
            // ends at once, so callers that yield it do not wait.
            if (executeInCoroutine)
            {
                CoroutineManager.StartCoroutine(GameplayManager.GameplayLogic.ShowAbility(player.Index));
            }
            else
            {
                yield return GameplayManager.GameplayLogic.ShowAbility(player.Index);
            }
        }
    }
}
