using System;
using UnityEngine;
using UnityEngine.UI;

public class GameTabsView : MonoBehaviour
{
    public GameTabsView.UI ui;
    private void Start()
    {
      
    }

    [Serializable]
    public class UI
    {
        public BangopediaPanel BangopediaPanel;
        public Transform ChatPanel;
        public Transform HistoryPediaPanel;
        public Transform OptionsPanel;
    }
}
