/*
 * Sorts cards with a StartOfTurn behaviour before those without, ordering the former by
 * SolvingOrder and the rest by Index.
 */
using Assets.Code.Model.Cards;
using Assets.Code.Model.Cards.CardBehaviours;
using System.Collections.Generic;

public class StartOfTurnCardComparer : IComparer<Card>
{
    public int Compare(Card x, Card y)
    {
        StartOfTurn behaviourX = x.GetBehaviourOfType<StartOfTurn>();
        StartOfTurn behaviourY = y.GetBehaviourOfType<StartOfTurn>();


        if (behaviourX != null && behaviourY == null)
        {
            return -1;
        }
        else if (behaviourX == null && behaviourY != null)
        {
            return 1;
        }
        else if (behaviourX != null && behaviourY != null)
        {
            // Equal SolvingOrder returns 0 here; Index breaks ties only between cards that lack
            // the behaviour.
            return behaviourX.SolvingOrder.CompareTo(behaviourY.SolvingOrder);
        }

        return x.Index.CompareTo(y.Index);
    }
}
