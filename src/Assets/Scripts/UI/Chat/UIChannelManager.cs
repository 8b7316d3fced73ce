/*
 * Manages the chat panel's public and private conversations. LoadStart subscribes the default
 * channels and binds each one to the public view at the same index. It then opens any private
 * channel saved under the OptId preference. While this object is enabled, ChatHandler message
 * delegates route public messages to the matching public view and all other messages into
 * actIndivChannel, which maps a channel id to its private view and chat head. The ChatClick and
 * DeleteChatConversation events open and close private channels. Creating, showing and closing a
 * channel each end with ChatPanelScaleManager resizing the channels.
 */
using System.Collections.Generic;
using System;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using ExitGames.Client.Photon.Chat;

public class UIChannelManager : MonoBehaviour {
    /// <summary>
    /// Views are indexed by position: 0 is world and 1 is country. LoadStart binds default channel
    /// i to slot i, so this array must be at least as long as DefaultChannelToJoint.
    /// </summary>
    public UIChatChannel[] publicChannels;
    public RectTransform rectTransform;
    public UIChatChannel chatChannelPrefab;

    public ToggleGroup chatHeadToggleGroup;
    public UIChatHeadItem chatHeadItemPrefab;
    public Transform chatHeadContent;
    public Transform privateChannelParent;
    public Toggle chatTabToggle;
    /// <summary>
    /// These are the message limits passed to AssignChannel: 30 for public views and 20 for each
    /// private view.
    /// </summary>
    public readonly int publicChannelLimitMesssage = 30;
    public readonly int privateChannelLimitMesssage = 20;


    /// <summary>
    /// This counter only names new chat head GameObjects. It keeps counting up after heads are
    /// closed, so names are not reused.
    /// </summary>
    int activeChatHeadIndex = 0;
    /// <summary>
    /// The key is ChannelData.id. Add throws on a duplicate id, so callers check ContainsKey before
    /// creating a channel.
    /// </summary>
    private Dictionary<string, IndividualChannelInfo> actIndivChannel = new Dictionary<string, IndividualChannelInfo>();
    ChannelData activePrivateChannel;

    public void LoadStart() {
        ChatHandler.Instance.SubcribleDefautChannel();
        if (ChatHandler.Instance.DefaultChannelToJoint != null) {
            var count = ChatHandler.Instance.DefaultChannelToJoint.Length;
            for (int i = 0; i < count; i++) {
                publicChannels[i].AssignChannel(ChatHandler.Instance.DefaultChannelToJoint[i], publicChannelLimitMesssage);
            }
        }

        // The stored user is parsed into a channel and opened, then the preference is reset to
        // empty so the channel opens only once.
        if (!String.IsNullOrEmpty(PlayerPrefs.GetString("OptId", String.Empty))) {
            ChatUserData receiveUserData = ChatUserData.Parse(PlayerPrefs.GetString("OptId", String.Empty));
            ChannelData channelData = ChannelData.Parse(receiveUserData);
            ShowOrCreatePrivateChannel(channelData);
            PlayerPrefs.SetString("OptId", String.Empty);
        }
    }

    /// <summary>
    /// These subscriptions mirror OnDisable exactly. A missing removal would leave handlers
    /// attached to the ChatHandler singleton after this object is disabled.
    /// </summary>
    void OnEnable() {
        ChatHandler.Instance.PublishMessagesDelegate += OnGetMessages;
        ChatHandler.Instance.PrivateMessagesDelegate += OnGetPrivateMessages;
        EventManager.AddListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);
        EventManager.AddListener(EventName.ChatClickEvent, ShowOrCreatePrivateChannel);
    }

    void OnDisable() {
        ChatHandler.Instance.PublishMessagesDelegate -= OnGetMessages;
        ChatHandler.Instance.PrivateMessagesDelegate -= OnGetPrivateMessages;
        EventManager.RemoveListener(EventName.DeleteChatConversationEvent, ClosePrivateChannel);
        EventManager.RemoveListener(EventName.ChatClickEvent, ShowOrCreatePrivateChannel);
    }

    /// <summary>
    /// The single message is wrapped in one-element arrays so private messages share the batch
    /// path.
    /// </summary>
    public void OnGetPrivateMessages(ChannelData channelData, ChatUserData sender, MessageData message) {
        UpdatePrivateChannel(channelData, new ChatUserData[] { sender }, new MessageData[] { message });
    }

    /// <summary>
    /// A public message goes to the first public view whose channel matches; if none matches, the
    /// message is dropped. Any non-public channel creates or updates a private view.
    /// </summary>
    public void OnGetMessages(ChannelData channelData, ChatUserData[] senders, MessageData[] messages) {
        if (ChatHandler.Instance.IsPublicChannel(channelData)) {
            for (int i = 0; i < publicChannels.Length; i++) {
                if (publicChannels[i].channelInfo.IsSameChannel(channelData)) {
                    publicChannels[i].AddNewMessages(senders, messages);
                    break;
                }
            }
        }
        else {
            UpdatePrivateChannel(channelData, senders, messages);
        }
    }

    /// <summary>
    /// Builds a hidden channel view and a chat head for channelData, preloading any messages given.
    /// The head is toggled on, and both are registered under channelData.id. The caller must make
    /// sure the id is not already present.
    /// </summary>
    public UIChatChannel InstantiateNewPrivateChannel(ChannelData channelData, ChatUserData[] senders = null, MessageData[] messages = null) {
        IndividualChannelInfo info = new IndividualChannelInfo();
        info.userData = new ChatUserData(channelData.id, channelData.channelName);
        info.userData.fbId = channelData.fbId;
        UIChatChannel channel = GameObject.Instantiate(chatChannelPrefab, Vector3.zero, Quaternion.identity, privateChannelParent);
        channel.rectTransform.localPosition = Vector3.zero;
        channel.Hide();
        channel.AssignChannel(channelData, privateChannelLimitMesssage);
        if (senders != null) {
            channel.AddNewMessages(senders, messages);
        }
        info.chatChannel = channel;

        UIChatHeadItem head = GameObject.Instantiate(chatHeadItemPrefab, Vector3.zero, Quaternion.identity, chatHeadContent);
        info.chatHead = head;
        head.gameObject.name = activeChatHeadIndex.ToString();
        head.SetData(info.userData, ChatHandler.Instance.IsFriend(info.userData));
        head.SetToggleGroup(chatHeadToggleGroup);
        head.SetToggleState(true);
        // The flag is true only when the first sender is not the local user, as with an incoming
        // message. A channel opened locally passes false.
        head.MoveToTop(senders != null && senders.Length > 0 && !ChatHandler.Instance.IsItMe(senders[0]));
        activeChatHeadIndex++;

        actIndivChannel.Add(channelData.id, info);
        ChatPanelScaleManager.Instance.UpdateChannelSize();
        return channel;
    }

    /// <summary>
    /// The payload must be a ChannelData. The method switches to the chat tab and brings the panel
    /// to the front. It then shows the existing view, or creates a new one and shows it, because
    /// new views start hidden.
    /// </summary>
    public void ShowOrCreatePrivateChannel(System.Object channel) {
        chatTabToggle.isOn = true;
        ChannelData channelData = (ChannelData)channel;
        rectTransform.SetAsLastSibling();
        if (actIndivChannel.ContainsKey(channelData.id)) {
            actIndivChannel[channelData.id].chatChannel.Show();
            actIndivChannel[channelData.id].chatHead.SetToggleState(true);
        }
        else {
            UIChatChannel uIChatChannel = InstantiateNewPrivateChannel(channelData);
            uIChatChannel.Show();
        }
        ChatPanelScaleManager.Instance.UpdateChannelSize();
    }

    /// <summary>
    /// For a known channel, appends the messages. If the first sender is someone else and that
    /// channel's tab is inactive, its head also moves to the top. An unknown channel is created but
    /// not shown. When senders is non-null it must be non-empty, because senders[0] is read.
    /// </summary>
    public void UpdatePrivateChannel(ChannelData channelData, ChatUserData[] senders = null, MessageData[] messages = null) {
        if (actIndivChannel.ContainsKey(channelData.id)) {
            if (senders != null) {
                actIndivChannel[channelData.id].chatChannel.AddNewMessages(senders, messages);
                if (!ChatHandler.Instance.IsItMe(senders[0]) && !actIndivChannel[channelData.id].chatChannel.IsTabActive()) {
                    actIndivChannel[channelData.id].chatHead.MoveToTop(true);
                }
            }
        }
        else {
            UIChatChannel chatchannel = InstantiateNewPrivateChannel(channelData, senders, messages);
        }
    }

    public void ClosePrivateChannel(System.Object channel) {
        ChannelData channelData = (ChannelData)channel;
        if (actIndivChannel.ContainsKey(channelData.id)) {
            IndividualChannelInfo info = actIndivChannel[channelData.id];
            actIndivChannel.Remove(channelData.id);
            // The entry is removed before its view and head are destroyed, and then the channel is
            // unsubscribed. An unknown id only triggers the resize.
            GameObject.DestroyImmediate(info.chatChannel.gameObject);
            GameObject.DestroyImmediate(info.chatHead.gameObject);
            ChatHandler.Instance.UnSubscribeChannel(channelData);
        }
        ChatPanelScaleManager.Instance.UpdateChannelSize();
    }

    /// <summary>
    /// This overload adds one message to the public view at slot 2.
    /// </summary>
    public void UpdatePrivateChannel(ChatUserData user, MessageData message) {
        publicChannels[2].AddNewMessage(user, message);
    }

    /// <summary>
    /// SetAsLastSibling draws this panel above its siblings before the world view at slot 0 is
    /// shown.
    /// </summary>
    public void ShowWorldChannel() {
        rectTransform.SetAsLastSibling();
        publicChannels[0].Show();
    }

    public void UpdateWorldChannel(ChatUserData[] senders, MessageData[] messages) {
        publicChannels[0].AddNewMessages(senders, messages);
    }

    /// <summary>
    /// Same as the world view, but shows the country view at slot 1.
    /// </summary>
    public void ShowCountryChannel() {
        rectTransform.SetAsLastSibling();
        publicChannels[1].Show();
    }

    public void UpdateCountryChangel(ChatUserData[] senders, MessageData[] messages) {
        publicChannels[1].AddNewMessages(senders, messages);
    }
}
