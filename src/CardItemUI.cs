/*
 * Keeps one stacked sprite icon per card in sync with a list of cards, adds an optional pulsing
 * highlight, and can fade the stack out. Refresh clones the Icon1 template for new card ids,
 * removes icons whose ids are gone, then re-lays the survivors along local Z. Hide only fades and
 * collapses the icons and leaves them in the dictionary, so a later Refresh fades them back in.
 */
using System.Collections.Generic;
using Assets.Code.Manager;
using Assets.Code.Model.Cards;
using Assets.Code.View.Game.UI;
using Sirenix.OdinInspector;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;
using System;

public class CardItemUI : SerializedMonoBehaviour, ICardItemUI
{
    [System.Serializable]
    public class UI
    {
        public Transform Item;
        public ParticleSystem[] ParticleSystems;
        public SpriteRenderer Icon1;
        public SpriteRenderer Highlight;

        /// <summary>
        /// Maps card Id to its cloned icon; this is the state that Refresh reconciles against the
        /// incoming list.
        /// </summary>
        public Dictionary<int, SpriteRenderer> Icons = new Dictionary<int, SpriteRenderer>();
    }

    

    public UI ui;
    private bool _isActive = false;

    public void Refresh(List<Card> cards, bool immediate = false)
    {
        foreach (var card in cards)
        {
            if (!ui.Icons.ContainsKey(card.Id))
            {
                // Each new icon is a copy of the Icon1 template under the template's parent, with
                // its sprite matched on both the card's symbol and its type.
                var icon = Instantiate(ui.Icon1, ui.Icon1.transform.parent);
                ui.Icons.Add(card.Id, icon);
                SymboleIconType si = ResourceManager.Instance.SymbolsSprites.Find(ss => ss.Symbole == card.DataCard.SymboleCard && ss.TypeCards == card.DataCard.TypeCard);
                icon.sprite = si.Sprite;
                icon.transform.localRotation = Quaternion.identity;

                // Each new icon sits 0.1 further toward negative Z than the one before. For
                // example, the third icon (Count 3) targets z = -0.001 - 0.2 = -0.201.
                Vector3 pos = new Vector3(0, 0, -0.001f - 0.1f * (ui.Icons.Count - 1));
                if (immediate)
                {
                    icon.transform.localPosition = pos;
                } else
                {
                    icon.transform.localScale = Vector3.zero;
                    icon.color = new Color(1, 1, 1, 0);
                    // In the animated case the icon starts at the previous slot's depth. For Count
                    // 3 that is -0.1, and it then slides to -0.201 while scaling from 0 and fading
                    // in.
                    icon.transform.localPosition = new Vector3(0, 0, -0.1f * (ui.Icons.Count - 2));
                    icon.transform.DOLocalMove(pos, 0.2f).SetEase(Ease.InOutQuad);
                    icon.transform.DOScale(1, 0.5f).SetEase(Ease.InOutQuad);
                    icon.DOFade(1, 0.1f);
                }
            } 
        }

        // Ids to drop are gathered first because a Dictionary cannot be modified while its keys
        // are being enumerated.
        List<int> toRemove = new List<int>();
        foreach (var cardID in ui.Icons.Keys)
        {
            if (!cards.Exists(c=> c.Id == cardID))
            {
                toRemove.Add(cardID);
            }
        }

        foreach (var cardID in toRemove)
        {
            var icon = ui.Icons[cardID];
            // A null entry means the icon object was already destroyed. A warning is logged, but
            // the key is still removed so the dictionary matches the cards.
            if (icon == null)
            {
                Debug.LogWarning($"CardUI {gameObject.name} - Remove cardID {cardID} - IconsCount : {ui.Icons.Count}");
            }
            ui.Icons.Remove(cardID);
            if (icon != null)
            {
                icon.transform.DOLocalMoveZ(icon.transform.localPosition.z + 0.1f, 0.2f);
                // The icon is dropped from the dictionary at once, but its GameObject lives on
                // until this shrink finishes.
                icon.transform.DOScale(0, 0.2f).OnComplete(()=> { Destroy(icon.gameObject);});
            }
        }

        // Repacks the remaining icons in the dictionary's enumeration order to z = -0.001 - 0.1*i,
        // closing gaps left by removed icons, and restores their full opacity.
        int i = 0;
        foreach (var key in ui.Icons.Keys)
        {
            var icon = ui.Icons[key];
            icon.transform.DOLocalMove(new Vector3(0, 0, -0.001f - 0.1f * i), 0.2f);
            icon.DOFade(1, 0.2f);
            i++;
        }
        ui.Icon1.DOFade(1, 0.2f);
    }

    public void RefreshHighlight(bool isSymboleHighlighted)
    {
        // Does nothing unless a Highlight renderer is assigned and _isActive is true.
        if (ui.Highlight != null && _isActive)
        {
            if(!ui.Highlight.gameObject.activeSelf && isSymboleHighlighted)
            {
                ui.Highlight.gameObject.SetActive(true);
                ui.Highlight.transform.localScale = Vector3.one;
                ui.Highlight.color = new Color(1, 1, 1, 0);
                ui.Highlight.DOFade(1, 0.4f);
                // Starts an endless yoyo between scale 1 and 1.2 that runs until it is killed.
                ui.Highlight.transform.DOScale(1.2f, 0.4f).SetLoops(-1, LoopType.Yoyo);
            } else if(ui.Highlight.gameObject.activeSelf && !isSymboleHighlighted)
            {
                // Killing the transform's tweens stops the pulse loop. The fade that follows
                // targets the renderer, so it is not affected.
                ui.Highlight.transform.DOKill();
                ui.Highlight.DOFade(0, 0.4f).OnComplete(()=> { ui.Highlight.gameObject.SetActive(false); });
            }
        }
    }

    public bool IsActive()
    {
        return this.gameObject.activeSelf;
    }

    /// <summary>
    /// Moves every icon to the local origin and fades the icons and the template to transparent.
    /// </summary>
    public void Hide()
    {
        int i = 0;
        foreach (var key in ui.Icons.Keys)
        {
            var icon = ui.Icons[key];
            icon.transform.DOLocalMove(new Vector3(0, 0, 0), 0.2f);
            icon.DOFade(0, 0.2f);
            i++;
        }
        ui.Icon1.DOFade(0, 0.2f);
    }
}
