/*
 * Popup that lists every character as a toggle row, marks the current choice, locks the characters
 * passed as others, and scrolls to the selection. Show builds or resets the rows, then yields a
 * YieldUserInteraction whose Return is set by Cancel or Validate, so Show must run before either
 * of them. A localization change re-applies the row data and forces a new layout pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Data;
using Assets.Code.Manager;
using Assets.Code.View;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class CharacterSelectionPopup : Popup, IAnalyticsView
{
    #region  Inspector Variables

    public CharacterItemUI CharacterItemPrefab;
    public UI ui;

    #endregion

    #region Getters / Setters

    public bool IsView { get; }

    #endregion

    #region UserInteraction Variables

    YieldUserInteraction _currentUserInteraction = null;

    #endregion

    #region MonoBehaviour Callbacks

    private void Start()
    {
        LocalizationManager.OnLocalizeEvent += LocalizationManager_OnLocalizeEvent;
    }

    private void OnDestroy()
    {
        LocalizationManager.OnLocalizeEvent -= LocalizationManager_OnLocalizeEvent;
    }

    #endregion

    private void LocalizationManager_OnLocalizeEvent()
    {
        Refresh();
    }

    #region Public Methods

    public IEnumerator<YieldUserInteraction> Show(DataCharacter dataCharacterSelected, List<DataCharacter> otherDataCharacters)
    {
        SendAnalyticsScreenDisplay();

        base.Show();
        // With exactly one item in the list, a row is instantiated for each character in
        // DataManager and joined to the toggle group; otherwise the existing rows are unlocked and
        // all toggles are cleared before reuse.
        if(ui.CharacterItems.Count == 1)
        {
            foreach (var dataCharacter in DataManager.Instance.DataCharacters)
            {
                var ci = Instantiate(CharacterItemPrefab, ui.Container);
                ci.Init(dataCharacter);
                ci.ui.Toggle.group = ui.ToggleGroup;              
                ci.gameObject.SetActive(true);
                ui.CharacterItems.Add(ci);
            }
        }
        else
        {
            ui.CharacterItems.ForEach(ci =>
            {
                ci.ui.DisableMask.gameObject.SetActive(false);
                ci.ui.Toggle.interactable = true;
            });
            
            ui.ToggleGroup.SetAllTogglesOff();
        }

        // dataCharacterSelected must have a row, since a missing match leaves this null.
        var characterSelectedItemUI = ui.CharacterItems.Find(ci => ci.DataCharacter == dataCharacterSelected);
        characterSelectedItemUI.ui.Toggle.isOn = true;

        // Null entries are skipped; every other listed character must have a row, which gets its
        // mask shown and its toggle made non-interactive.
        foreach(var dataCharacter in otherDataCharacters)
        {
            if(dataCharacter != null)
            {
                var otherItem = ui.CharacterItems.Find(ci => ci.DataCharacter == dataCharacter);
                otherItem.ui.DisableMask.gameObject.SetActive(true);
                otherItem.ui.Toggle.interactable = false;
            }
        }

        // Converts the selected row's offset into a scroll fraction; with top padding 10, row y
        // -210, content height 1000, vertical padding 20 and last row height 100, this gives
        // -200/880 ≈ -0.23, so the position below becomes about 0.77, where 1 is the top of the
        // scroll view.
        var normalisedValue = (ui.VerticalLayout.padding.top + characterSelectedItemUI.ui.Item.rectTransform.anchoredPosition.y) / (ui.ScrollRect.content.sizeDelta.y - ui.VerticalLayout.padding.vertical - ui.CharacterItems.Last().ui.Item.rectTransform.sizeDelta.y);
        ui.ScrollRect.verticalNormalizedPosition = 1f + normalisedValue;

        _currentUserInteraction = new YieldUserInteraction();
        yield return _currentUserInteraction;
    }

    public override void Hide()
    {
        base.Hide();
        AnalyticsManager.Instance.ScreenDisplayLastView();
    }

    #endregion

    #region Private Methods

    private void Refresh()
    {
        // Skipped while inactive, because Unity cannot start a coroutine on an inactive object.
        if (gameObject.activeInHierarchy)
        {
            foreach (var characterItem in ui.CharacterItems)
            {
                characterItem.Refresh(true);
            }
            StartCoroutine(RefreshLayoutAsync());
        }
    }

    IEnumerator RefreshLayoutAsync()
    {
        // Turning the layout group off until the end of the frame and back on makes it lay the
        // rows out again after their text has changed.
        ui.VerticalLayout.enabled = false;
        yield return new WaitForEndOfFrame();
        ui.VerticalLayout.enabled = true;
    }

 

    [Serializable]
    public class UI
    {
        public Transform Container;
        public ToggleGroup ToggleGroup;
        public ScrollRect ScrollRect;
        public VerticalLayoutGroup VerticalLayout;

        public List<CharacterItemUI> CharacterItems = new List<CharacterItemUI>();
    }

    #endregion

    public override void Cancel(bool fromButtonClicked)
    {
        _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Cancel;
        base.Cancel(fromButtonClicked);
    }

    public override void Validate(bool fromButtonClicked)
    {
        _currentUserInteraction.Return = YieldUserInteraction.UserInteractionType.Resume;
        base.Validate(fromButtonClicked);
    }

    #region IAnalyticsView Implementation

    public string ViewName { get; } = "CharacterSelectionPopup";
    public void SendAnalyticsScreenDisplay()
    {
        AnalyticsManager.Instance.ScreenDisplay(this);
    }

    #endregion
}
