using System;
using System.Collections;
using System.Collections.Generic;
using RentaBex.Common.Plugin.Manager.Coroutine;
using RentaBex.WelviNor.Plugin.Manager;
using RentaBex.WelviNor.Samples.Data.Sketch;
using RentaBex.WelviNor.Samples.Logic;
using RentaBex.WelviNor.Samples.UI.LobbyPlayers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ChatView : MonoBehaviour
{
    public ChatView.UI ui;

    public ChatItem ChatItemPrefab;
    
    private ChatLogic _chatLogic;

    private int _countChat;
    private bool _isVisible = false;

    public static ChatView Instance;
    
    private void OnEnable()
    {
        Instance = this;
        Init();
        StartCoroutine(AutoRefresh());
    }
    
    public void Init()
    {
        if(_chatLogic != null) return;

        _chatLogic = new ChatLogic(NordadexNetManager.Instance.ServerConnection,
            PersistenceManager.Persistence);
        _chatLogic.LogEnabled = NordadexNetManager.Instance.LogLogicEnabled;
        _chatLogic.ClientChatEvent += ChatLogic_ClientChatEvent;
        _chatLogic.Init();
        
        ui.InputField.Select();
        ui.InputField.ActivateInputField();
        
        Canvas.ForceUpdateCanvases();
    }

    public void Show()
    {
        _isVisible = true;
        _countChat = 0;
        RefreshCountChat();
    }

    public void Hide()
    {
        _isVisible = false;
        _countChat = 0;
        RefreshCountChat();
    }

    private void ChatLogic_ClientChatEvent(ChatEntry chatEntry)
    {
        AddChatItem(chatEntry);
    }


    private void AddChatItem(ChatEntry chatEntry)
    {
        bool needScroll = ui.ChatItemsParent.verticalNormalizedPosition < 0.01F;
        
        var chatItem = Instantiate(ChatItemPrefab);
        
        chatItem.Init(chatEntry, ui.ChatItemsParent.content);

        ui.ChatItems.Add(chatItem);
        ui.ChatItems.ForEach(ci => { ci.Refresh(); });
        
        if (!_isVisible)
        {
            _countChat++;
        }
        
        RefreshCountChat();

        if (needScroll)
        {
            CoroutineManager.StartCoroutine(Scroll());
        }
    }

    private IEnumerator AutoRefresh()
    {
        while (true)
        {
            yield return new WaitForSeconds(10);
            ui.ChatItems.ForEach(ci => { ci.Refresh(); });
        }
    }

    private IEnumerator Scroll()
    {
        Canvas.ForceUpdateCanvases();
        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        ui.ChatItemsParent.verticalNormalizedPosition = 0;
        Canvas.ForceUpdateCanvases();
    }

    private void RefreshCountChat()
    {
        if (!_isVisible && _countChat > 0)
        {
            ui.ChatCountText.text = _countChat > 20 ? "20+" : _countChat.ToString();
            ui.ChatCountImage.gameObject.SetActive(true);
        }
        else
        {
            ui.ChatCountImage.gameObject.SetActive(false);
        }
    }
    
    public void ChatInput_OnEndEdit(string value)
    {
        if (!string.IsNullOrEmpty(ui.InputField.text))
        {
            _chatLogic.SendChatToLobby(ui.InputField.text);
            ui.InputField.text = string.Empty;
            ui.InputField.Select();
            ui.InputField.ActivateInputField();
        }
    }

    [Serializable]
    public class UI
    {
        [Header("Chat")] 
        public ScrollRect ChatItemsParent;
        public TMP_InputField InputField;
        public List<ChatItem> ChatItems;

        [Header("Chat count")]
        public RectTransform ChatCountImage;
        public TextMeshProUGUI ChatCountText;
    }
}
