/*
 * Wraps a Photon ChatClient that connects with the player's composite sender id and joins a
 * region-grouped world channel plus an optional clan channel. It relays public messages, private
 * messages, friend requests and friend status to delegate subscribers, and keeps a friend list
 * saved in PlayerPrefs. QuickConnect checks network and name, then Connect builds a new client;
 * Photon later calls OnConnected during Service, which loads and registers friends, sets the
 * online status, fires the stored callback and starts a 10-second KeepConnection repeat. Sender
 * and channel strings are a 10-character id followed by a name, and message bodies are JSON
 * MessageData.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon.Chat;
using System;
using Localization;
using JsonFx.Json;

public class ChatHandler : MonoBehaviour, IChatClientListener
{
    /// <summary>
    /// AddFriend checks this before adding; once 50 friends are stored, further adds fail.
    /// </summary>
    public const int MAX_FRIEND_PERMISION = 50;

    /// <summary>
    /// Null until the first Connect and replaced on every reconnect, so Update, OnApplicationQuit
    /// and Disconnected check it first.
    /// </summary>
    public ChatClient chatClient;

    /// <summary>
    /// Built by Connect from the default channel names, with the world channel at index 0;
    /// subscribe, unsubscribe and IsPublicChannel read it.
    /// </summary>
    ChannelData[] mChannelsToJoinOnConnect;
    /// <summary>
    /// Kept because the result arrives later; only OnConnected invokes it, always with true.
    /// </summary>
    Action<bool> mConnectSuccessCallback;
    int mHistoryLengthToFetch = 30;

    /// <summary>
    /// Set by Connect; IsItMe needs it, so it is null before the first connect.
    /// </summary>
    ChatUserData myInfo;

    /// <summary>
    /// Replaced from PlayerPrefs on every OnConnected and saved back after each friend-list change.
    /// </summary>
    FriendListData mFriendListData = new FriendListData();

    public OnFriendStatusUpdate FriendStatusUpdateDelegate;
    public OnFriendRequestEvent FriendRequestDelegate;
    public OnGetMessages PublishMessagesDelegate;
    public OnGetPrivateMessages PrivateMessagesDelegate;
    /// <summary>
    /// A single slot overwritten by each SubscribeChannel; OnSubscribed hands every subscription
    /// result to whichever callback was stored last.
    /// </summary>
    private Action<ChannelData[]> OnSubscribedPrivateChannel;

    /// <summary>
    /// Incoming friend requests still pending, held in memory only and cleared by accept, deny, add
    /// or remove.
    /// </summary>
    public List<ChatUserData> waitingRequestList = new List<ChatUserData>();
    /// <summary>
    /// Keyed by channel name; Dictionary.Add throws if the same name is added twice.
    /// </summary>
    private Dictionary<string, ChannelData> connectedPrivateChannels = new Dictionary<string, ChannelData>();

    /// <summary>
    /// Copied into outgoing MessageData.fbId when non-empty; QuickConnect supplies
    /// GAMESTATE.user_id for it.
    /// </summary>
    public string facebookId { get; set; }
    private bool isConnected = false;

    private string myClanName;

    /// <summary>
    /// Set by Disconnected so that the resulting OnDisconnected skips the reconnect prompt;
    /// OnDisconnected clears it again.
    /// </summary>
    private bool forceDisconnect = false;


    public bool IsConnected { get { return isConnected; } }

    private static ChatHandler mInstance = null;
    /// <summary>
    /// Finds an existing handler, or else creates one on a persistent GameObject; Awake also points
    /// this at the newest handler.
    /// </summary>
    public static ChatHandler Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = FindObjectOfType<ChatHandler>();
                if (mInstance == null)
                {
                    GameObject go = new GameObject("[ChatMananger]");
                    DontDestroyOnLoad(go);
                    mInstance = go.AddComponent<ChatHandler>();
                }
            }
            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// The gates run in order. With no network it shows a notice and reports false; without a
    /// Facebook login, a missing or "NoName" stored name opens the name popup and reports false.
    /// Otherwise it shows loading and connects, and on success the callback gets true before the
    /// chat panel is shown.
    /// </summary>
    public void QuickConnect(bool reloadHistory = false, Action<bool> callback = null)
    {
        // Read first because GetDefaultChannelToJoin uses it to decide whether to add the clan
        // channel.
        myClanName = GetMyClanName();
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.msg_check_internet), null, null);

            if (callback != null)
            {
                callback.Invoke(false);
            }

            return;
        }

        var storeName = PlayerPrefs.GetString("NameUser", string.Empty);

        if (SingletonGame<FBManager>.Instance.isLogin == false)
        {
            if (string.IsNullOrEmpty(storeName) || storeName.Equals("NoName"))
            {
                ABIPlugins.SingletonPopup<UIInputName>.Instance.Show();
                if (callback != null)
                {
                    callback.Invoke(false);
                }
                return;
            }
        }

        ShowLoading();
        Connect(storeName, GAMESTATE.user_id, GetDefaultChannelToJoin(), reloadHistory, (sucess) =>
        {
            HideLoading();
            if (sucess)
            {
                if (callback != null)
                {
                    callback.Invoke(true);
                }
                ChatPanelManager.Instance.Show();
            }
            else
            {
                if (callback != null)
                {
                    callback.Invoke(false);
                }
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.popup_disconnected), null,
                () =>
                {
                    return;
                });
            }
        });
    }

    /// <summary>
    /// Builds a new client only when not connected or when reloadHistory forces it; otherwise it
    /// reports success at once. defaultChannelToJoins must be non-null because ConvertToChannelData
    /// reads its Length.
    /// </summary>
    public void Connect(string userName, string facebookId = null, string[] defaultChannelToJoins = null, bool reloadHistory = false, Action<bool> connectSuccessCallback = null)
    {
        if (this.isConnected == false || reloadHistory == true)
        {
            myInfo = ChatUserData.Create(userName);
            this.facebookId = facebookId;
            mChannelsToJoinOnConnect = ConvertToChannelData(defaultChannelToJoins);
            mConnectSuccessCallback = connectSuccessCallback;
            this.chatClient = new ChatClient(this);
            // The auth user id is SenderID (id plus name), so other clients can split senders back
            // with ChatUserData.Parse and can address this player by that string.
            this.chatClient.Connect(PhotonNetwork.PhotonServerSettings.ChatAppID, "1.0", new AuthenticationValues(myInfo.SenderID));
        }
        else
        {
            if (connectSuccessCallback != null)
            {
                connectSuccessCallback.Invoke(true);
            }
        }
    }

    public void OnConnected()
    {
        HideLoading();
        // Cancelling first keeps a reconnect from stacking a second repeating KeepConnection.
        this.CancelInvoke("KeepConnection");
        isConnected = true;
        // Friends are loaded from storage, then registered with the server with one call each.
        LoadLocalFriendListData();
        for (int i = 0; i < mFriendListData.friendsList.Count; i++)
        {
            this.chatClient.AddFriends(new string[] { mFriendListData.friendsList[i].SenderID });
        }
        this.chatClient.SetOnlineStatus(ChatUserStatus.Online);
        if (mConnectSuccessCallback != null)
        {
            mConnectSuccessCallback.Invoke(true);
        }
        // Calls KeepConnection now and every 10 seconds until a later disconnect or connect
        // cancels it.
        this.InvokeRepeating("KeepConnection", 0, 10f);

    }

    public void KeepConnection()
    {
        chatClient.Service();
    }

    public void SubcribleDefautChannel()
    {
        // Each channel string is id plus name, and each subscribe requests mHistoryLengthToFetch
        // (30) old messages.
        if (mChannelsToJoinOnConnect != null && mChannelsToJoinOnConnect.Length > 0)
        {
            string[] channels = new string[mChannelsToJoinOnConnect.Length];
            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = mChannelsToJoinOnConnect[i].ToChannelInfo();
            }

            this.chatClient.Subscribe(channels, mHistoryLengthToFetch);
        }

    }

    public void UnsubscribeDefaultChannels()
    {
        if (mChannelsToJoinOnConnect != null && mChannelsToJoinOnConnect.Length > 0)
        {
            string[] channels = new string[mChannelsToJoinOnConnect.Length];
            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = mChannelsToJoinOnConnect[i].ToChannelInfo();
            }

            this.chatClient.Unsubscribe(channels);
        }
    }

    /// <summary>
    /// Runs for every disconnect, but a prompt appears only when the disconnect was not requested
    /// through Disconnected and the player is in the chat scene or at home. Confirm reconnects with
    /// reloadHistory so a new client is built; cancel hides the chat panel.
    /// </summary>
    public void OnDisconnected()
    {
        this.CancelInvoke("KeepConnection");
        isConnected = false;
        HideLoading();
        if (!forceDisconnect)
        {
            if (ItemManager.isChatScene || ItemManager.isHome)
            {
                forceDisconnect = false;
                ABIPlugins.SingletonPopup<DialogConfirm>.Instance.Show(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_disconnect_chat_msg), () =>
                {
                    QuickConnect(reloadHistory: true);
                }, () =>
                {
                    ChatPanelManager.Instance.OnHideClick();
                });
            }
        }
        // Cleared on every path so that the next unexpected disconnect prompts again.
        forceDisconnect = false;
    }

    string[] GetDefaultChannelToJoin()
    {
        // World always comes first, since ConvertToChannelData gives index 0 the region id; Clan
        // is added only when a clan name is stored.
        if (!string.IsNullOrEmpty(myClanName))
        {
            return new string[] { "World", "Clan" };
        }
        else
        {
            return new string[] { "World" };
        }
    }

    #region Publish API

    public void SetPlayingStatus()
    {
        chatClient.SetOnlineStatus(ChatUserStatus.Playing);
    }

    public void AddConnectedPrivateChannel(ChannelData channel)
    {
        connectedPrivateChannels.Add(channel.channelName, channel);
    }

    public void RemoveConnectedPrivateChannel(ChannelData channel)
    {
        connectedPrivateChannels.Remove(channel.channelName);
    }

    public bool IsItMe(ChatUserData user)
    {
        // Compares ids only; myInfo must have been set by Connect.
        return myInfo.IsSameUser(user);
    }


    public void SubscribeChannel(ChannelData channelData, Action<ChannelData[]> callback)
    {
        // Stored before subscribing because OnSubscribed arrives later through Service; the
        // channel is recorded at once, without waiting for the result.
        this.OnSubscribedPrivateChannel = callback;
        chatClient.Subscribe(new string[] { channelData.ToChannelInfo() }, mHistoryLengthToFetch);
        this.AddConnectedPrivateChannel(channelData);
    }

    public void UnSubscribeChannel(ChannelData channelData)
    {
        chatClient.Unsubscribe(new string[] { channelData.ToChannelInfo() });
        this.RemoveConnectedPrivateChannel(channelData);
    }

    /// <summary>
    /// Does nothing for non-friends. Otherwise it removes the user from the server friend list, the
    /// pending requests and the first matching local entry, then saves the list.
    /// </summary>
    public void RemoveFriend(ChatUserData user)
    {
        if (this.IsFriend(user))
        {
            chatClient.RemoveFriends(new string[] { user.SenderID });
            this.CheckRemoveWaitingRequestFriend(user);
            for (int i = 0; i < mFriendListData.friendsList.Count; i++)
            {
                if (mFriendListData.friendsList[i].IsSameUser(user))
                {
                    mFriendListData.friendsList.RemoveAt(i);
                    break;
                }
            }
            SaveLocalFriendList(mFriendListData);
        }
    }

    void CheckRemoveWaitingRequestFriend(ChatUserData user)
    {
        for (int i = 0; i < waitingRequestList.Count; i++)
        {
            if (waitingRequestList[i].IsSameUser(user))
            {
                waitingRequestList.RemoveAt(i);
                break;
            }
        }
    }

    /// <summary>
    /// Only drops the pending request; it does not add the user as a friend.
    /// </summary>
    public void AcceptFriend(ChatUserData user)
    {
        this.CheckRemoveWaitingRequestFriend(user);
    }

    public bool IsFriend(ChatUserData user)
    {
        for (int i = 0; i < mFriendListData.friendsList.Count; i++)
        {
            if (mFriendListData.friendsList[i].IsSameUser(user))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Replaces the whole stored entry, status included, with the given object; it does not save,
    /// so callers persist afterwards.
    /// </summary>
    public void UpdateFriendData(ChatUserData user)
    {
        for (int i = 0; i < mFriendListData.friendsList.Count; i++)
        {
            if (mFriendListData.friendsList[i].IsSameUser(user))
            {
                mFriendListData.friendsList[i] = user;
                break;
            }
        }
    }


    /// <summary>
    /// The order matters. At the 50-friend cap it fails with "Reach max friend". An existing friend
    /// is only refreshed and saved when the new data has an fbId, and no callback fires. Otherwise
    /// the callback reports success before the user is added on the server, removed from pending
    /// requests, appended and saved.
    /// </summary>
    public void AddFriend(ChatUserData user, Action<bool, string> callback = null)
    {
        if (mFriendListData.friendsList.Count >= MAX_FRIEND_PERMISION)
        {
            if (callback != null)
            {
                callback.Invoke(false, "Reach max friend");
            }
            return;
        }

        if (this.IsFriend(user))
        {
            if (!string.IsNullOrEmpty(user.fbId))
            {
                this.UpdateFriendData(user);
                SaveLocalFriendList(mFriendListData);
            }
            return;
        }

        if (callback != null)
        {
            callback.Invoke(true, string.Empty);
        }



        chatClient.AddFriends(new string[] { user.SenderID });
        this.CheckRemoveWaitingRequestFriend(user);
        mFriendListData.friendsList.Add(user);
        SaveLocalFriendList(mFriendListData);
    }

    public List<ChatUserData> FriendList
    {
        // Returns the live list. LoadLocalFriendListData replaces the backing object on each
        // connect, so a reference taken earlier stops tracking the handler's list.
        get { return  mFriendListData.friendsList; }
    }

    #endregion

    #region ChatClient API

    public void OnChatStateChange(ChatState state)
    {
    }

    public void SendPublishMessage(ChannelData channelIfo, MessageData content)
    {
        // Stamped into every outgoing message so that receivers get the sender's Facebook id with
        // the content.
        if (!string.IsNullOrEmpty(facebookId))
        {
            content.fbId = facebookId;
        }
        chatClient.PublishMessage(channelIfo.ToChannelInfo(), content.ToMessage(), false);
    }

    /// <summary>
    /// Parses nothing when nobody is subscribed. senders and messages are matched by index, and
    /// each message must be a JSON string because it is cast to string before MessageData.Parse.
    /// </summary>
    public void OnGetMessages(string channelInfo, string[] senders, object[] messages)
    {
        if (PublishMessagesDelegate != null)
        {
            var chatterDatas = new ChatUserData[senders.Length];
            var contents = new MessageData[senders.Length];

            for (int i = 0; i < senders.Length; i++)
            {
                chatterDatas[i] = ChatUserData.Parse(senders[i]);
                contents[i] = MessageData.Parse((string)messages[i]);
            }
            PublishMessagesDelegate(ChannelData.Parse(channelInfo), chatterDatas, contents);
        }
    }

    /// <summary>
    /// The per-channel results are ignored; channel strings are parsed back into ChannelData,
    /// default channels included.
    /// </summary>
    public void OnSubscribed(string[] channels, bool[] results)
    {
        if (OnSubscribedPrivateChannel != null)
        {
            this.OnSubscribedPrivateChannel(ConvertToChatData(channels));
        }
    }

    public void OnUnsubscribed(string[] channels)
    {

    }

    public ChannelData[] DefaultChannelToJoint
    {
        get { return mChannelsToJoinOnConnect; }
    }

    /// <summary>
    /// Matches by id only, so "ADIDIDIDA0World" parsed back matches the region channel built at
    /// index 0; Connect must have built the array.
    /// </summary>
    public bool IsPublicChannel(ChannelData channelInfo)
    {
        for (int i = 0; i < mChannelsToJoinOnConnect.Length; i++)
        {
            if (channelInfo.IsSameChannel(mChannelsToJoinOnConnect[i]))
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Public API

    /// <summary>
    /// The target string is the channel id plus name, which for a channel made by
    /// ChannelData.Parse(ChatUserData) equals that user's SenderID.
    /// </summary>
    public void SendChatMessage(ChannelData targetChannelData, MessageData content)
    {
        if (!string.IsNullOrEmpty(facebookId))
        {
            content.fbId = facebookId;
        }
        chatClient.SendPrivateMessage(targetChannelData.ToChannelInfo(), content.ToMessage());
    }

    public void SendPrivateMessage(ChannelData targetChannel, MessageData content)
    {
        if (!string.IsNullOrEmpty(facebookId))
        {
            content.fbId = facebookId;
        }
        chatClient.SendPrivateMessage(targetChannel.ToChannelInfo(), content.ToMessage());
    }

    public void SendFriendRequest(ChannelData targetChannel, string message)
    {
        // The recipient's OnPrivateMessage sees this command and queues the sender as a pending
        // request instead of showing a chat message.
        var content = new MessageData(MessageCmd.FriendRequest, message);
        if (!string.IsNullOrEmpty(facebookId))
        {
            content.fbId = facebookId;
        }
        chatClient.SendPrivateMessage(targetChannel.ToChannelInfo(), content.ToMessage());
    }

    public bool IsWaitingRequestAccept(ChatUserData user)
    {
        for (int i = 0; i < waitingRequestList.Count; i++)
        {
            if (waitingRequestList[i].IsSameUser(user))
            {
                return true;
            }
        }

        return false;
    }

    public void DenyFriendRequest(ChatUserData user)
    {
        this.CheckRemoveWaitingRequestFriend(user);
    }

    #endregion

    /// <summary>
    /// The channel name is split on ':' and its second part is parsed as the channel; a name
    /// without ':' is used whole.
    /// </summary>
    public void OnPrivateMessage(string sender, object message, string channelName)
    {
        BPDebug.LogMessage("channelName: " + channelName);
        string[] removeReceiveChannel = channelName.Split(':');
        string realChannelName = removeReceiveChannel.Length > 1 ? removeReceiveChannel[1] : channelName;
        BPDebug.LogMessage("realChannelName: " + realChannelName);

        ChannelData targetChannel = ChannelData.Parse(realChannelName);

        ChatUserData user = ChatUserData.Parse(sender);
        MessageData content = MessageData.Parse((string)message);

        if (content.cmd == MessageCmd.FriendRequest)
        {

            // Ignored for existing friends, for oneself and for users already pending, so repeated
            // requests raise the delegate once.
            if (!IsFriend(user) && !IsItMe(user) && !IsWaitingRequestAccept(user))
            {
                user.fbId = content.fbId;
                waitingRequestList.Add(user);
                if (FriendRequestDelegate != null)
                {
                    FriendRequestDelegate(user);
                }
            }
        }
        else
        {
            // Non-request messages are dropped when no delegate is subscribed.
            if (this.PrivateMessagesDelegate != null)
            {
                targetChannel.fbId = content.fbId;
                this.PrivateMessagesDelegate(targetChannel, user, content);
            }
        }
    }

    /// <summary>
    /// Updates the matching friend's in-memory status without saving, then notifies subscribers 0.5
    /// seconds later; users not in the friend list still reach the delegate.
    /// </summary>
    public void OnStatusUpdate(string user, int status, bool gotMessage, object message)
    {
        for (int i = 0; i < mFriendListData.friendsList.Count; i++)
        {
            if (mFriendListData.friendsList[i].IsSameUser(ChatUserData.Parse(user)))
            {
                mFriendListData.friendsList[i].status = status;
                break;
            }
        }

        StartCoroutine(IDelay(0.5f, () =>
        {
            if (this.FriendStatusUpdateDelegate != null)
            {
                this.FriendStatusUpdateDelegate(new StatusData(user, status, gotMessage, message));
            }
        }));
    }

    public int GetFriendStatus(ChatUserData friend)
    {
        for (int i = 0; i < mFriendListData.friendsList.Count; i++)
        {
            if (mFriendListData.friendsList[i].IsSameUser(friend))
            {
                return mFriendListData.friendsList[i].status;
            }
        }

        return ChatUserStatus.Offline;
    }

    IEnumerator IDelay(float seconds, Action callback)
    {
        yield return new WaitForSeconds(seconds);
        callback();
    }

    public void OnApplicationQuit()
    {
        if (this.chatClient != null)
        {
            this.chatClient.Disconnect();
        }
    }

    public void Update()
    {
        if (this.chatClient != null)
        {
            // Photon Chat dispatches received data, including this class's listener callbacks,
            // only while Service is called, so this per-frame call drives OnConnected,
            // OnGetMessages and the rest.
            this.chatClient.Service();
        }
    }

    public void DebugReturn(ExitGames.Client.Photon.DebugLevel level, string message)
    {
        // Only errors and warnings are logged; lower levels are dropped.
        if (level == ExitGames.Client.Photon.DebugLevel.ERROR)
        {
            Debug.LogError(message);
        }
        else if (level == ExitGames.Client.Photon.DebugLevel.WARNING)
        {
            Debug.LogWarning(message);
        }
    }


    #region Storage Support

    private void LoadLocalFriendListData()
    {
        // The whole friend list lives as JSON under one PlayerPrefs key; a missing key gives an
        // empty list.
        var json = PlayerPrefs.GetString("FriendListB", string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            mFriendListData = JsonReader.Deserialize<FriendListData>(json);
        }
        else
        {
            mFriendListData = new FriendListData();
        }
    }

    private void SaveLocalFriendList(FriendListData friendData)
    {
        var json = JsonWriter.Serialize(friendData);
        PlayerPrefs.SetString("FriendListB", json);
    }

    private ChannelData[] ConvertToChannelData(string[] channelNames)
    {
        ChannelData[] converted = new ChannelData[channelNames.Length];

        var contryCode = GetMyContryCode();
        var groupID = GetMyGroupID(contryCode);

        for (int i = 0; i < converted.Length; i++)
        {
            // Index 0 gets the region prefix plus "0": nine characters plus one gives the
            // 10-character id that ChannelData.Parse expects, such as "ADIDIDIDA0" for a country
            // in the first group.
            if (i == 0)
            {
                converted[i] = new ChannelData(groupID + i, channelNames[i]);
            }
            else
            {
                // Later entries use the stored clan id as the channel id.
                var clanId = PlayerPrefs.GetString("clanId", string.Empty);
                if (!string.IsNullOrEmpty(clanId))
                {
                    converted[i] = new ChannelData(clanId.ToString(), channelNames[i]);
                }
            }
        }
        return converted;
    }

    string GetMyGroupID(string myCountryCode)
    {
        string groupID = string.Empty;

        string[] groupA = { "AU", "AT", "CA", "DK", "FR", "DE", "JP", "NZ", "NO", "SE", "CH", "GB", "US" };
        string[] groupB = { "BE", "FI", "HK", "IS", "IE", "IT", "KR", "KW", "LU", "MO", "NL", "PL", "PT", "QA", "RU", "SA", "SG", "ZA", "SP", "TW", "UA", "AE" };
        string[] grounC = { "BS", "BH", "BR", "CL", "CY", "CZ", "EE", "GH", "GR", "HU", "IN", "ID", "IL", "KE", "LT", "MT", "MX", "ML", "NA", "NP", "OM", "PH", "PR", "RO", "SI", "TH", "TR", "VN" };

        // The first matching list wins; codes in no list fall through to the last prefix.
        if (IsInThisGroup(groupA, myCountryCode))
        {
            groupID = "ADIDIDIDA";
        }
        else if (IsInThisGroup(groupB, myCountryCode))
        {
            groupID = "ADIDIDIDB";
        }
        else if (IsInThisGroup(grounC, myCountryCode))
        {
            groupID = "ADIDIDIDC";
        }
        else
        {
            groupID = "ADIDIDIDI";
        }

        return groupID;
    }

    bool IsInThisGroup(string[] groupContry, string myCountryCode)
    {
        // Upper-cased so that "fr" matches "FR"; the code must be non-null.
        var myCountryCodeUpper = myCountryCode.ToUpper();
        for (int i = 0; i < groupContry.Length; i++)
        {
            if (myCountryCodeUpper.Equals(groupContry[i]))
            {
                return true;
            }
        }
        return false;
    }

    private ChannelData[] ConvertToChatData(string[] stringDatas)
    {
        ChannelData[] converted = new ChannelData[stringDatas.Length];
        for (int i = 0; i < stringDatas.Length; i++)
        {
            converted[i] = ChannelData.Parse(stringDatas[i]);
        }

        return converted;
    }
    #endregion

    public void SendCancelPWM(ChannelData channel, bool isPublicChannel, PWMData data)
    {
        // The PWMData JSON travels as the content string of a CancelPWM message, published to the
        // channel or sent privately depending on isPublicChannel.
        var content = new MessageData(MessageCmd.CancelPWM, data.ToJson());
        if (isPublicChannel)
        {
            SendPublishMessage(channel, content);
        }
        else
        {
            SendPrivateMessage(channel, content);
        }
    }

    public void Disconnected()
    {
        // Acts only when connected. The flag is set before Disconnect so the follow-up
        // OnDisconnected shows no reconnect prompt, and the avatar cache is flushed.
        if (this.chatClient != null && isConnected)
        {
            forceDisconnect = true;
            Singleton<FBAvatarDownloader>.Instance.FlushCache();
            this.chatClient.Disconnect();
        }
    }

    private void ShowLoading()
    {
        Singleton<WaitScene>.Instance.ShowLoading();
    }

    private void HideLoading()
    {
        Singleton<WaitScene>.Instance.HideLoading();
    }


    private string GetMyClanName()
    {
        return PlayerPrefs.GetString("ClanName", string.Empty);
    }

    private string GetMyContryCode()
    {
        return FlagManager.Instance.GetMyContryCode();
    }
}
