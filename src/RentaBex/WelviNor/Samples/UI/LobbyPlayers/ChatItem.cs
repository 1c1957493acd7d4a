using System;
using RentaBex.WelviNor.Samples.Data.Sketch;
using TMPro;
using UnityEngine;

namespace RentaBex.WelviNor.Samples.UI.LobbyPlayers
{
    /// <summary>A line of the lobby chat: the writer, the text, and how long ago it was written.</summary>
    public class ChatItem : MonoBehaviour
    {
        [Serializable]
        public class UI
        {
            public TextMeshProUGUI PlayerName;
            public TextMeshProUGUI Text;
            public TextMeshProUGUI Time;
        }

        public UI ui;

        private ChatEntry _chatEntry;

        public void Init(ChatEntry chatEntry, RectTransform parent)
        {
            _chatEntry = chatEntry;
            // Passing false keeps the item's local layout instead of its world position.
            transform.SetParent(parent, false);
            gameObject.SetActive(true);
            ui.PlayerName.text = chatEntry.PlayerName;
            ui.Text.text = chatEntry.Text;
            Refresh();
        }

        /// <summary>Shows again how long ago the line was written.</summary>
        public void Refresh()
        {
            // Before Init there is no entry, so there is nothing to show.
            if (_chatEntry == null)
            {
                return;
            }
            // Clamped at zero, so a Date later than the local clock shows 0, not a negative time.
            // A line written 90.7 s ago shows 90.
            int seconds = (int)Math.Max(0, (DateTime.UtcNow - _chatEntry.Date).TotalSeconds);
            ui.Time.text = Tools.DurationFromSeconds(seconds);
        }
    }
}
