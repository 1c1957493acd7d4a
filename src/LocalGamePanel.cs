/*
 * Lists the saved local games as items in a scroll view and reuses item objects instead of
 * destroying them. Init takes every item already placed under the scroll content into a hidden
 * cache. Refresh then reads the save files matching a name pattern and shows one item per file,
 * reusing a hidden item or instantiating the prefab when none is free. A static Instance points at
 * the panel that was enabled last.
 */
using RentaBex.Bang.Logic.Engine;
using RentaBex.WelviNor.Plugin.Manager.Save;
using Assets.Code.View;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LocalGamePanel : PanelOutGame, IAnalyticsView
{
    [Serializable]
    public class UI
    {
        public ScrollRect ScrollRect = null;

        [Sirenix.OdinInspector.Title("Misc")]
        public TMPro.TextMeshProUGUI NoLocalGameText = null;
    }

    private List<GameItemUI> _cacheGameItemUI = new List<GameItemUI>();
    public UI ui = null;
    public GameItemUI PrefabGameItemUI = null;

    public static LocalGamePanel Instance = null;

    //----------------------------------------------------------------------
    // Unity's functions
    //----------------------------------------------------------------------
    protected override void OnEnable()
    {
        Instance = this;
    }

    public override void Init()
    {
        base.Init();

        // Items placed in the scene are hidden and cached. The Contains check keeps a repeated
        // Init from adding the same item twice.
        var list = new List<GameItemUI>(ui.ScrollRect.GetComponentsInChildren<GameItemUI>());
        list.ForEach(gi =>
        {
            gi.Visibility = Visibility.Hidden;
            gi.gameObject.SetActive(false); if (!_cacheGameItemUI.Contains(gi))
            {
                _cacheGameItemUI.Add(gi);
            }
        });
        Refresh();
    }

    public void Refresh()
    {
        // A positive debug user index skips loading and also skips the empty-list text update in
        // the finally block.
        if (PersistenceManager.Persistence.DebugIndexUser > 0)
        {
            return;
        }

        try
        {
            // The dictionary is keyed by file name, and that key is how an item is matched to its
            // save.
            Dictionary<string, BangGameState> localsGameState = SaveManager.GetLocalGameState<BangGameState>("RentaBex/Bang/bang_*.sav");

            foreach (var fileName in localsGameState.Keys)
            {
                BangGameState itemGameState = localsGameState[fileName];

                // A file that already has a visible item is left as it is. Only files without one
                // take a hidden or new item.
                GameItemUI itemUI = _cacheGameItemUI.Find(gi => gi.Visibility == Visibility.Visible && gi.FileName == fileName);
                if (itemUI == null)
                {
                    itemUI = _cacheGameItemUI.Find(gi => gi.Visibility == Visibility.Hidden);
                    if (itemUI == null)
                    {
                        // The cache grows only when every cached item is in use.
                        itemUI = Instantiate(PrefabGameItemUI, ui.ScrollRect.content.transform);
                        _cacheGameItemUI.Add(itemUI);
                    }

                    itemUI.transform.SetParent(ui.ScrollRect.content.transform);
                    itemUI.transform.SetAsLastSibling();
                    itemUI.Show(GameItemUI.GameItemType.SavedGame, itemGameState, fileName: fileName);
                }
            }

        }
        finally
        {
            // This runs even when loading throws, so the empty-list text matches whatever items
            // were shown. Items still in their Showing state count as present.
            bool isAnyVisibleItem = _cacheGameItemUI.Exists(gi => gi.Visibility == Visibility.Visible || gi.Visibility == Visibility.Showing);
            ui.NoLocalGameText.gameObject.SetActive(!isAnyVisibleItem);
        }
    }

    public override void ShowPrevious()
    {
        LoadingView.Instance.LoadScreen(MainMenuView.SceneName);
    }

    public override string ViewName { get; } = "LocalGamePanel";
}
