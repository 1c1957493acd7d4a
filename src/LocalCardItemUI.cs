/*
 * Shows one icon for a whole group of cards rather than one per card. Refresh looks up a sprite
 * from the first card's symbol, the combined card types and a local flag, then swaps, cross-fades
 * or fades in the front image. If no sprite matches, the front image is hidden.
 */
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.View.Game.UI;
using DG.Tweening;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine.UI;

public class LocalCardItemUI : SerializedMonoBehaviour, ICardItemUI 
{
    [System.Serializable]
    public class UI
    {
        public Image IconBack;
        public Image IconFront;
    }

    public UI ui;

    public void Refresh(List<Card> cards, bool immediate = false)
    {
        // Sums the distinct card types and casts the result back to TypeCard. Types 1 and 2 give
        // 3, while two cards both of type 1 give just 1.
        TypeCard typeCardsSum = (TypeCard)cards.ConvertAll(c => c.DataCard.TypeCard).Distinct().Sum();
        // The group counts as local when the first card's symbol is Other, and only sprites with a
        // matching IsLocal flag qualify.
        bool isLocal = cards.First()?.DataCard.SymboleCard == SymboleCard.Other;
        SymboleIconType si = ResourceManager.Instance.SymbolsSprites.Find(ss => ss.Symbole == cards.First()?.DataCard.SymboleCard && ss.TypeCards == typeCardsSum && ss.IsLocal==isLocal);
        if(si != null)
        {
            if (immediate)
            {
                ui.IconFront.sprite = si.Sprite;
                ui.IconFront.gameObject.SetActive(true);
                ui.IconBack.gameObject.SetActive(false);
            } else if (ui.IconFront.gameObject.activeSelf && ui.IconFront.sprite != si.Sprite)
            {
                ui.IconBack.sprite = ui.IconFront.sprite;
                ui.IconFront.color = new UnityEngine.Color(1, 1, 1, 0);
                ui.IconFront.sprite = si.Sprite;
                ui.IconFront.DOFade(1, 0.1f).OnComplete(() => { ui.IconBack.gameObject.SetActive(false); });
                ui.IconBack.gameObject.SetActive(true);
            } else if(!ui.IconFront.gameObject.activeSelf)
            {
                ui.IconFront.sprite = si.Sprite;
                ui.IconFront.color = new UnityEngine.Color(1, 1, 1, 0);
                ui.IconFront.DOFade(1, 0.1f);
                ui.IconFront.gameObject.SetActive(true);
            }
        } else
        {
            if (immediate)
            {
                ui.IconFront.gameObject.SetActive(false);
                ui.IconBack.gameObject.SetActive(false);
            }
            else if (ui.IconFront.gameObject.activeSelf)
            {
                // A front that is already hidden needs no fade, so nothing happens in that case.
                ui.IconFront.DOFade(0, 0.1f).OnComplete(() => { ui.IconFront.gameObject.SetActive(false); });
            } 
        }
    }

    /// <summary>
    /// Reports whether the front icon is showing, not whether the component itself is enabled.
    /// </summary>
    public bool IsActive()
    {
        return ui.IconFront.gameObject.activeSelf;
    }
}
