/*
 * Runs a panel with three tabs (characters, cards and rules), one of which is shown at a time
 * through its toggle. The first time a tab is shown, its list is built under a loading indicator,
 * and then its CanvasGroup fades in while the other two fade out and are deactivated. Each rebuild
 * reuses existing item objects by index and creates new ones only for entries beyond them. A tab's
 * initialized flag is what lets a localization change rebuild its list again. Showing a tab first
 * stops any load coroutine that is still running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Code.Data;
using Assets.Code.Manager;
using Assets.Code.Model;
using Assets.Code.Model.Cards;
using RentaBex.WelviNor.Samples.Logic;
using DG.Tweening;
using I2.Loc;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BangopediaPanel : MonoBehaviour
{
    public BangopediaPanel.UI ui;

    [TitleAttribute("Prefabs", null, TitleAlignments.Left, true, true)]
    public BangopediaCharacterItem BangopediaCharacterItemPrefab;
    public BangopediaCardItem BangopediaCardItemPrefab;
    public BangopediaRuleItem BangopediaRuleItemPrefab;

    [TitleAttribute("Rules", null, TitleAlignments.Left, true, true)]
    public List<string> RuleSections;
   
    /// <summary>
    /// Guards OnEnable so PersistenceManager.Init and the event subscription happen once, even
    /// though the object may be enabled many times.
    /// </summary>
    private bool _isInitialized;
    /// <summary>
    /// The three flags are set when a tab first loads, and they decide which lists the localization
    /// event rebuilds.
    /// </summary>
    private bool _charactersInitialized;
    private bool _cardsInitialized;
    private bool _rulesInitialized;
    /// <summary>
    /// Handles are kept so StopLoading can cancel a tab's load when another tab is chosen.
    /// </summary>
    private Coroutine _charactersCoroutine;
    private Coroutine _cardsCoroutine;
    private Coroutine _rulesCoroutine;


    public void OnEnable()
    {
        if (!_isInitialized)
        {

            _isInitialized = true;
            PersistenceManager.Init();
            LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
        }
    }

    public void OnDestroy()
    {
        // The handler is removed on destroy rather than on disable, since subscription happens
        // only once; this keeps the static event from calling into a destroyed panel.
        LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
    }


    /// <summary>
    /// Forces layout on all three containers and then re-shows the tab whose toggle is on, checking
    /// characters, then cards, then rules.
    /// </summary>
    public void OnExpand()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CharactersContainer);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CardsContainer);
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.RulesContainer);
        
        if (ui.ToggleCharacter.isOn)
        {
            ShowCharacters(true);
        }
        else if (ui.ToggleCards.isOn)
        {
            ShowCards(true);
        }
        else if (ui.ToggleRules.isOn)
        {
            ShowRules(true);
        }

    }

    /// <summary>
    /// Only lists already built are rebuilt; a tab not yet opened picks up the current language on
    /// its first load. These coroutines are not stored, so StopLoading does not stop them.
    /// </summary>
    private void LocalizationManager_OnLocalizeEvent()
    {
        if (_charactersInitialized)
        {
            StartCoroutine(RefreshCharacters());
        }

        if (_cardsInitialized)
        {
            StartCoroutine(RefreshCards());
        }

        if (_rulesInitialized)
        {
            StartCoroutine(RefreshRules());
        }
    }




    #region Characters

    private IEnumerator LoadCharactersAsync()
    {
        if (!_charactersInitialized)
        {
            // The flag is set before the rebuild, so a later call skips straight to the fade-in.
            _charactersInitialized = true;
            ui.LoadingBarrel.Show();
            yield return RefreshCharacters();
            yield return ui.LoadingBarrel.Hide();
        }

        // DOKill cancels a fade-out started by another tab, whose OnComplete would otherwise
        // deactivate this panel after it is shown. Alpha then restarts at 0 and fades to 1 over
        // 0.2 seconds.
        ui.CharactersPanel.DOKill();
        ui.CharactersPanel.gameObject.SetActive(true);
        ui.CharactersPanel.alpha = 0;
        ui.CharactersPanel.DOFade(1, 0.2f);

        // Waiting for the end of the frame lets the newly activated panel settle before its layout
        // is forced.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CharactersContainer);
    }

    private IEnumerator RefreshCharacters()
    {
        // The list is copied so that sorting leaves DataManager's own list in its order.
        var l = new List<DataCharacter>(DataManager.Instance.DataCharacters);
        l.Sort((c1, c2) => c1.Name.CompareTo(c2.Name));
        // Inactive items are included (true), so hidden entries are reused too; index i pairs the
        // i-th sorted character with the i-th existing item.
        var lc = ui.CharactersContainer.GetComponentsInChildren<BangopediaCharacterItem>(true);
        var i = 0;
        foreach (var c in l)
        {

            BangopediaCharacterItem bci = null;

            if (lc.Length > i)
            {
                bci = lc[i];
            }

            // This is null only when i is past the existing items, so a new item is created under
            // the container.
            if (bci == null)
            {
                bci = Instantiate(BangopediaCharacterItemPrefab, ui.CharactersContainer);
            }

            bci.Init(c);
            i++;
        }

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CharactersContainer);
    }


    #endregion


    #region Cards

    private IEnumerator LoadCardsAsync()
    {
        if (!_cardsInitialized)
        {
            _cardsInitialized = true;

            ui.LoadingBarrel.Show();
            yield return RefreshCards();
            yield return ui.LoadingBarrel.Hide();
        }

        ui.CardsPanel.DOKill();
        ui.CardsPanel.gameObject.SetActive(true);
        ui.CardsPanel.alpha = 0;
        ui.CardsPanel.DOFade(1, 0.2f);

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CardsContainer);
    }

    private IEnumerator RefreshCards()
    {
        var l = new List<DataCard>(DataManager.Instance.DataCards);
        // Sorting uses the name without markup, so formatting tags do not affect alphabetical
        // order.
        l.Sort((c1, c2) => c1.NameWithoutMarkup.CompareTo(c2.NameWithoutMarkup));
        // Items are searched under CardsContainer, so the category containers must sit beneath it
        // for reuse to find cards placed there earlier.
        var lc = ui.CardsContainer.GetComponentsInChildren<BangopediaCardItem>(true);
        var i = 0;
        foreach (var dataCard in l)
        {
            BangopediaCardItem bci = null;
            if (lc.Length > i)
            {
                bci = lc[i];
            }
            else
            {
                // New items start under the yellow container; the reparenting below moves each one
                // to its category anyway.
                bci = Instantiate(BangopediaCardItemPrefab, ui.CategoryYellowCardContainer);
            }

            RectTransform cardContainer = null;
            // Immediate goes to yellow, Pending to green, and every other type to blue.
            if (dataCard.TypeCard == TypeCard.Immediate)
            {
                cardContainer = ui.CategoryYellowCardContainer;
            }
            else if (dataCard.TypeCard == TypeCard.Pending)
            {
                cardContainer = ui.CategoryGreenCardContainer;
            }
            else
            {
                cardContainer = ui.CategoryBlueCardContainer;
            }

            bci.transform.SetParent(cardContainer);
            // Moving each item to the end keeps each category in sorted order. For example, sorted
            // A (Immediate), B (Pending), C (Immediate) gives yellow A, C and green B.
            bci.transform.SetAsLastSibling();
            bci.Init(dataCard);
            i++;
        }

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.CardsContainer);
    }
    #endregion


    #region Rules

    private IEnumerator LoadRulesAsync()
    {
        if (!_rulesInitialized)
        {
            _rulesInitialized = true;

            ui.LoadingBarrel.Show();
            yield return RefreshRules();
            yield return ui.LoadingBarrel.Hide();
        }

        ui.RulesPanel.DOKill();
        ui.RulesPanel.gameObject.SetActive(true);
        ui.RulesPanel.alpha = 0;
        ui.RulesPanel.DOFade(1, 0.2f);

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.RulesContainer);
    }

    private IEnumerator RefreshRules()
    {
        var lri = ui.RulesContainer.GetComponentsInChildren<BangopediaRuleItem>(true);
        var i = 0;
        // One item per entry in RuleSections, in list order, reused by index like the other lists.
        foreach (var ruleSection in RuleSections)
        {
            BangopediaRuleItem bri = null;
            if (lri.Length > i)
            {
                bri = lri[i];
            }

            if (bri == null)
            {
                bri = Instantiate(BangopediaRuleItemPrefab, ui.RulesContainer);
            }

            bri.Init(ruleSection);
            i++;
        }

        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(ui.RulesContainer);
    }


    #endregion


    #region UI Callbacks

    public void ShowCharacters(bool isOn)
    {
        // Toggles also call this when switched off; only the toggle being turned on does any work.
        if (!isOn)
        {
            return;
        }

        // Stops a load already in progress, so two tabs cannot both fade in.
        StopLoading();

        ui.CardsPanel.DOFade(0, 0.2f).OnComplete(() => { ui.CardsPanel.gameObject.SetActive(false); });
        ui.RulesPanel.DOFade(0, 0.2f).OnComplete(() => { ui.RulesPanel.gameObject.SetActive(false); });

        // The handle is stored so the next tab switch can stop this load.
        _charactersCoroutine = StartCoroutine(LoadCharactersAsync());
    }

    public void ShowCards(bool isOn)
    {
        if (!isOn)
        {
            return;
        }

        StopLoading();

        ui.CharactersPanel.DOFade(0, 0.2f).OnComplete(() => { ui.CharactersPanel.gameObject.SetActive(false); });
        ui.RulesPanel.DOFade(0, 0.2f).OnComplete(() => { ui.RulesPanel.gameObject.SetActive(false); });

        _cardsCoroutine = StartCoroutine(LoadCardsAsync());

    }

    public void ShowRules(bool isOn)
    {
        if (!isOn)
        {
            return;
        }

        StopLoading();

        // Both other panels fade out over 0.2 seconds and are deactivated when the fade completes.
        ui.CharactersPanel.DOFade(0, 0.2f).OnComplete(() => { ui.CharactersPanel.gameObject.SetActive(false); });
        ui.CardsPanel.DOFade(0, 0.2f).OnComplete(() => { ui.CardsPanel.gameObject.SetActive(false); });

        _rulesCoroutine = StartCoroutine(LoadRulesAsync());
    }

    private void StopLoading()
    {
        if (_charactersCoroutine != null)
        {
            StopCoroutine(_charactersCoroutine);
        }

        if (_cardsCoroutine != null)
        {
            StopCoroutine(_cardsCoroutine);
        }

        if (_rulesCoroutine != null)
        {
            StopCoroutine(_rulesCoroutine);
        }

        // A stopped coroutine never reaches its Hide call, so the loading indicator is turned off
        // here directly.
        ui.LoadingBarrel.gameObject.SetActive(false);
    }

    #endregion

    [Serializable]
    public class UI
    {
        [TitleAttribute("Misc", null, TitleAlignments.Left, true, true)]
        public ToggleGroup ToggleGroup;

        public LoadingBarrel LoadingBarrel;

        [TitleAttribute("Characters", null, TitleAlignments.Left, true, true)]
        public ToggleExtended ToggleCharacter;

        public CanvasGroup CharactersPanel;
        public RectTransform CharactersContainer;

        [TitleAttribute("Cards", null, TitleAlignments.Left, true, true)]
        public ToggleExtended ToggleCards;

        public CanvasGroup CardsPanel;
        public RectTransform CardsContainer;
        /// <summary>
        /// The three category containers receive cards by type: yellow for Immediate, green for
        /// Pending and blue for the rest.
        /// </summary>
        public RectTransform CategoryYellowCardContainer;
        public RectTransform CategoryGreenCardContainer;
        public RectTransform CategoryBlueCardContainer;

        [TitleAttribute("Rules", null, TitleAlignments.Left, true, true)]
        public ToggleExtended ToggleRules;

        public CanvasGroup RulesPanel;
        public RectTransform RulesContainer;
    }
}
