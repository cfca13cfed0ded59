/*
 * Runs a chat panel. On wake it routes the chat service's message, system and broadcast callbacks
 * into one rich-text log. Submitted text is sent as a chat message. A new nickname clears the log
 * and restarts the chat session under that name.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class JiverPanel : BasePanel
{
    public Text txtChat;
    public Scrollbar scrollbar;
    public InputField inputMessage;
    public InputField inputNickname;

    public static JiverPanel Instance { get; private set; }

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // The handlers are set on wake, so only messages that arrive after this are written to
        // txtChat.
        Jiver.OnMessage = MessageRichText;
        Jiver.OnSystemMessage = SystemMessageRichText;
        Jiver.OnBroadcastMessage = BroadcastMessageRichText;
        txtChat.text = string.Empty;
        inputNickname.text = AppData.Nickname;
    }

    public void OnChatSubmit(string chat)
    {
        Submit();
    }

    public void OnNicknameSubmit(string nickname)
    {
        nickname = nickname.Trim();
        // After trimming, names of one character or fewer are ignored and names over 8 characters
        // are cut. For example, "  Abcdefghij " becomes "Abcdefgh".
        if (nickname.Length > 1)
        {
            if (nickname.Length > 8)
            {
                AppData.Nickname = nickname.Substring(0, 8);
            }
            else
            {
                AppData.Nickname = nickname;
            }
            // The session is rebuilt in order: disconnect, log in with the device's unique id and
            // the stored nickname, join the channel, then connect.
            txtChat.text = string.Empty;
            Jiver.Disconnect();
            Jiver.Login(UserDataManager.GetUniqueID(), AppData.Nickname);
            Jiver.Join("EverydayGirls_Android.default");
            Jiver.Connect(50);
        }
    }

    public void MessageRichText(JiverModel.Message message)
    {
        // The old log is placed first in the format, so each new line is added at the bottom.
        txtChat.text = string.Format("{2}<color=#66ffff>{0}: </color> {1}\n", message.GetSenderName(), message.GetMessage(), txtChat.text);
    }

    public void SystemMessageRichText(JiverModel.SystemMessage message)
    {
        txtChat.text = string.Format("{1}<color=#dd3333><color=#ff6666>[SYSTEM]</color>{0}\n", message.GetMessage(), txtChat.text);
    }

    public void BroadcastMessageRichText(JiverModel.BroadcastMessage message)
    {
        txtChat.text = string.Format("{1}<color=#dd3333><color=#ff6666>[SYSTEM]</color>{0}\n", message.GetMessage(), txtChat.text);
    }

    private void ScrollToBottom()
    {
        scrollbar.value = 0;
    }

    private void Submit()
    {
        // Empty input sends nothing and leaves the scroll position as it is.
        if (inputMessage.text.Length > 0)
        {
            Jiver.SendMessage(inputMessage.text);
            inputMessage.text = string.Empty;
            ScrollToBottom();
        }
    }
}
