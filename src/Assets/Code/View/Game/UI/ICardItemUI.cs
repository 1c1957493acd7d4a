/*
 * Card display element that redraws from a card list, optionally immediately, and reports whether
 * it is active.
 */
using Assets.Code.Model.Cards;
using System.Collections.Generic;

namespace Assets.Code.View.Game.UI
{
    public interface ICardItemUI
    {
        void Refresh(List<Card> cards, bool immediate = false);

        bool IsActive();
    }
}
