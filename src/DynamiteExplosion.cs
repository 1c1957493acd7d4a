/*
 * Ignores its player argument and runs the dynamite explosion coroutine from GameplayLogic until
 * it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Domain.Cards;
using static Assets.Code.Manager.GameplayManager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using UnityEngine;

public class DynamiteExplosion : ISpecificCardAction
{
    public IEnumerator ApplyCardAction(Player player)
    {
        yield return GameplayLogic.DynamiteExplosion();
    }
}
