/*
 * Runs one chat tab, such as clan or individual, together with its message list under content.
 * Awake wires up the input, emotion, play-with-me buttons and tab toggle, and AssignChannel binds
 * a ChannelData and a message limit. Incoming messages enter through AddNewMessage. It adds a
 * play-with-me offer, disables offers whose room was joined or cancelled, or groups consecutive
 * text from the same sender into one bubble. TruncateMessages then keeps the list within
 * messageLimit. Outgoing text and emotions pass the ChatTimeValidator rate check in
 * SendOnEnterOrClick before going to ChatHandler as private or published messages.
 */
using ABIPlugins;
using Localization;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIChatChannel : MonoBehaviour {

    public Toggle tabToggle;
    public ChannelType channelType;
    public Text channelNameText;
    public UIMessageItem optChatMessage;
    public UIMessageItem myChatMessage;
    public UIPlayWithMeItem pwmItemPrefab;
    public FriendNotification notification;

    public InputField InputFieldChat;
    public Button emotionButton;
    public Button pwmButton;
    public Button goClanButton;
    public GameObject clanMsg;

    public Transform content;
    /// <summary>
    /// The bubble that the next text from the same sender is appended to. It is null after a
    /// play-with-me item, so text after an offer always starts a new bubble.
    /// </summary>
    private UIMessageBase mLastSenderMessage;

    public RectTransform rectTransform;

    /// <summary>
    /// Holds messages oldest first; TruncateMessages removes from the front.
    /// </summary>
    public readonly List<UIMessageBase> mMessages = new List<UIMessageBase>();

    /// <summary>
    /// A running counter used only as the GameObject name, and truncation does not lower it, so
    /// names stay unique.
    /// </summary>
    private int messageIndex;

    public ChannelData channelInfo;
    /// <summary>
    /// Zero or a negative value disables truncation.
    /// </summary>
    public int messageLimit;

    private PWMData mLastPWMData;
    private ChatTimeValidator mChatTimeValidator;

    private void Awake () {
        mChatTimeValidator = new ChatTimeValidator ();
        // onEndEdit fires whenever editing ends, on Enter or on focus loss. An empty field returns
        // early in SendOnEnterOrClick.
        InputFieldChat.onEndEdit.AddListener ((string value) => { OnEnterSend (); });
        emotionButton.onClick.AddListener (() => {
            OnClickEmotion ();
        });
        pwmButton.onClick.AddListener (() => {
            ClickRaisePWMEvent ();
        });
        tabToggle.onValueChanged.AddListener ((bool value) => {
            OnToggleValueChange (value);
        });
        CheckClanTabState ();
        // The clan tab check runs 0.5 s after Awake.
        Invoke ("CheckActiveClanTab", 0.5f);
    }


    /// <summary>
    /// Only channels that have clanMsg assigned are gated. A non-empty "clanId" pref counts as
    /// membership. Without it, the message shows and input, emotion and play-with-me are disabled.
    /// </summary>
    private void CheckClanTabState () {
        if (goClanButton != null) {
            goClanButton.onClick.AddListener (() => {
                ClickGoClan ();
            });
        }
        if (clanMsg != null) {
            string clanId = PlayerPrefs.GetString ("clanId", string.Empty);
            bool isInClan = !string.IsNullOrEmpty (clanId);
            clanMsg.SetActive (!isInClan);
            InputFieldChat.interactable = isInClan;
            emotionButton.interactable = isInClan;
            pwmButton.interactable = isInClan;
        }
    }

    void CheckActiveClanTab () {
        int showClanTab = PlayerPrefs.GetInt ("showClanTab", 0);
        // A "showClanTab" pref of 1 selects only the clan channel's tab and draws that channel on
        // top.
        if (showClanTab == 1 && this.channelType == ChannelType.Clan) {
            tabToggle.isOn = true;
            rectTransform.SetAsLastSibling ();
        }
    }

    void OnEnable () {
        EventManager.AddListener (EventName.JointPWMEvent, OnPWMEvent);
        EventManager.AddListener (EventName.DeleteChatConversationEvent, ClosePrivateChannel);

    }

    void OnDisable () {
        EventManager.RemoveListener (EventName.JointPWMEvent, OnPWMEvent);
        EventManager.RemoveListener (EventName.DeleteChatConversationEvent, ClosePrivateChannel);

    }

    public void ClosePrivateChannel (object channel) {

        // The payload is ignored; every enabled individual channel turns its own tab on.
        if (channelType == ChannelType.Individual) {
            if (tabToggle != null) {
                tabToggle.isOn = true;
            }

        }
    }

    public void OnPWMEvent (object obj) {
    }

    public void AssignChannel (ChannelData channelData, int messageLimit) {
        channelInfo = channelData;
        channelNameText.text = channelData.channelName;
        this.messageLimit = messageLimit;

        if (tabToggle != null) {
            // Joining the shared ToggleGroup makes the channel tabs mutually exclusive.
            tabToggle.group = ChatPanelManager.Instance.chatToggleGroup;
        }

    }

    public void Show () {
        // The last sibling draws above its siblings in Unity UI, so Show brings this channel to
        // the front and Hide sends it to the back.
        rectTransform.SetAsLastSibling ();
        if (tabToggle != null) {
            tabToggle.isOn = true;
        }
    }

    public void OnToggleValueChange (bool isOn) {

        if (this.channelInfo != null) {
            // Runs on both select and deselect. UIChatHeadItem compares the channel id with its
            // user id to hide its badge.
            EventManager.TriggerEvent (EventName.ActivePrivateChannel, this.channelInfo.id);
        }

        if (isOn && this.channelType == ChannelType.Clan) {
            notification.gameObject.SetActive (false);
        }
    }

    public void Hide () {
        rectTransform.SetAsFirstSibling ();
        if (tabToggle != null) {
            tabToggle.isOn = false;
        }
    }

    public void AddNewMessage (ChatUserData user, MessageData msg) {

        if (msg.cmd == MessageCmd.RaisePWM) {
            // receiver is true when someone other than the local player raised the offer.
            bool receiver = !ChatHandler.Instance.IsItMe (user);
            var pwmItem = Instantiate (pwmItemPrefab, Vector3.zero, Quaternion.identity, content);
            pwmItem.gameObject.name = this.messageIndex.ToString ();
            pwmItem.SetAdapter (user, PWMData.Parse (msg.content), this.channelInfo, receiver, channelType == ChannelType.Individual);
            mMessages.Add (pwmItem);
            // Setting this to null stops the next text from being appended to a bubble from before
            // the offer.
            this.mLastSenderMessage = null;
            this.messageIndex++;
            this.TruncateMessages ();

        } else if (msg.cmd == MessageCmd.JointPWM || msg.cmd == MessageCmd.CancelPWM) {
            // Join and Cancel add no item. They disable every offer whose roomCode matches the one
            // in the message content, which is parsed again on each loop pass.
            for (int i = 0; i < mMessages.Count; i++) {
                if (mMessages[i].IsOfType<UIPlayWithMeItem> ()) {
                    UIPlayWithMeItem pwmi = (UIPlayWithMeItem) mMessages[i];
                    if (pwmi.data.roomCode.Equals (PWMData.Parse (msg.content).roomCode)) {
                        BPDebug.LogMessage ("DisablePWM AddNewMessage");
                        pwmi.DisablePWM ();
                    }
                }
            }
        } else {
            // A non-null sprite means the content is an emotion code. Text is appended only if the
            // last bubble has the same sender, is not marked isEmotionMsg, and this message is not
            // an emotion. Example: A sends "hi" and then "yo", giving one bubble. An emotion from
            // A then gets a new bubble of its own.
            var sprite = EmotionManager.Instance.GetEmotionSprite (msg.content);
            if (mLastSenderMessage != null &&
                mLastSenderMessage.info.IsSameUser (user) &&
                !mLastSenderMessage.isEmotionMsg) {
                if (sprite == null) {
                    UpdateLastSenderMsg (msg);
                } else {
                    InstanceNewSenderWithMessage (user, msg, sprite);
                }
            } else {
                InstanceNewSenderWithMessage (user, msg, sprite);
            }
        }

        // Runs for every command, including Join and Cancel.
        CheckShowClanNoti (user);
    }

    void CheckShowClanNoti (ChatUserData user) {
        if (this.channelType == ChannelType.Clan) {
            //hien khi ko dang focus tab
            bool isItMe = ChatHandler.Instance.IsItMe (user);
            if (!isItMe && !tabToggle.isOn) {
                notification.gameObject.SetActive (true);
                notification.Noti ();
            }
        }
    }

    void CheckHideClanNoti () {
        if (this.channelType == ChannelType.Clan) {
            notification.gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Pairs senders and messages by index, so messages must be at least as long as senders.
    /// </summary>
    public void AddNewMessages (ChatUserData[] senders, MessageData[] messages) {
        for (int i = 0; i < senders.Length; i++) {
            AddNewMessage (senders[i], messages[i]);
        }
    }

    /*
        Input Message
    */
    public void OnClickEmotion () {
        EmotionManager.Instance.Show (OnEmotionEnter);
    }

    public void OnEmotionEnter (string code) {
        SendOnEnterOrClick (code);
    }

    public void OnEnterSend () {
        SendOnEnterOrClick ();
    }

    /// <summary>
    /// An emotion code takes priority over typed text. If both are empty, nothing is sent and no
    /// rate check runs.
    /// </summary>
    void SendOnEnterOrClick (string emotionCode = "") {
        if (string.IsNullOrEmpty (InputFieldChat.text) && string.IsNullOrEmpty (emotionCode)) {
            return;
        }

        if (!mChatTimeValidator.IsCanSendNextMsg ()) {
            // The localized template gets WaitingTimeForNextMsg inserted, and nothing is sent.
            DialogConfirm.Instance.Show (
                string.Format (
                    LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.text_waiting_x_seconds),
                    mChatTimeValidator.WaitingTimeForNextMsg));
            return;
        }

        // Individual channels send the typed text uncut, while other channels go through
        // SendPublishMessage, which cuts it to 100 characters. In both paths the field is cleared,
        // so sending an emotion also discards any typed text.
        if (channelType == ChannelType.Individual) {
            string content = string.IsNullOrEmpty (emotionCode) ? InputFieldChat.text : emotionCode;
            MessageData messageData = new MessageData (MessageCmd.Chat, content);
            ChatHandler.Instance.SendChatMessage (this.channelInfo, messageData);
            InputFieldChat.text = string.Empty;
        } else {
            this.SendPublishMessage (emotionCode);
        }
    }

    void SendPublishMessage (string emotionCode = "") {
        string msgContent = this.GetCutChatMsg (InputFieldChat.text);
        if (!string.IsNullOrEmpty (emotionCode)) {
            msgContent = emotionCode;
        }
        MessageData messageData = new MessageData (MessageCmd.Chat, msgContent);
        ChatHandler.Instance.SendPublishMessage (channelInfo, messageData);
        InputFieldChat.text = string.Empty;
    }

    string GetCutChatMsg (string originMsg) {
        string msg = originMsg;

        // Keeps the first 100 characters; a 130-character message is sent as its first 100.
        if (originMsg.Length > 100) {
            msg = originMsg.Substring (0, 100);
        }
        return msg;
    }
    void SendPrivateMessage () {
        string msgContent = this.GetCutChatMsg (InputFieldChat.text);
        MessageData messageData = new MessageData (MessageCmd.Chat, msgContent);
        ChatHandler.Instance.SendPrivateMessage (channelInfo, messageData);
        InputFieldChat.text = string.Empty;
    }

    void UpdateLastSenderMsg (MessageData msg) {
        ((UIMessageItem) mLastSenderMessage).AddChatMessage (msg);
    }

    public void ClickGoClan () {
        Singleton<SoundManager>.Instance.PlaySoundUI (GAMESTATE.SOUND_CLICK);
        // Checks run in order: clan feature flag, then stored Level of at least 20, then login. A
        // logged-in player starts clan setup; anyone else gets the login popup.
        if (GAMESTATE.isClan) {
            int level = PlayerPrefs.GetInt ("Level", 1);
            if (level < 20) {
                DialogConfirm.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_pass_x_lv_campaign_first, 20));
                return;
            }
            if (FB.IsLoggedIn) {
                DungRequestBehaviour.Instance.InitClan ();
            } else {
                PopupLoginFB.Instance.Show ();
            }
        } else {
            DialogConfirm.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_coming_soon));
        }
    }

    public void ClickRaisePWMEvent () {
        PWMModePopup.Instance.Show ((bet, betType) => {
            // Uses the stored "Level" with a default of 0, so a missing key fails the check.
            int level = PlayerPrefs.GetInt ("Level");
            if (level < 5) {
                DialogConfirm.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (LocalizationKey.msg_pass_x_lv_campaign_first, 4));
                return;
            }
            // The currency checked matches the bet type, so a Gold bet needs enough gold and a
            // Crystal bet needs enough crystal.
            if ((betType == BetType.Gold && Singleton<GoldInapp>.Instance.CheckGold (bet)) ||
                (betType == BetType.Crystal && Singleton<GoldInapp>.Instance.CheckCrystal (bet))) {
                ShowLoading ();
                // Loading stays shown while connecting and is hidden on both failure and success.
                ConnectPhoton (success => {
                    if (!success) {
                        HideLoading ();
                        return;
                    }
                    int currentLevel = PlayerPrefs.GetInt ("Level", 1);
                    // Missing prefs fall back to level 1 and combat power 30000.
                    int combatPower = PlayerPrefs.GetInt ("CombatPower", 30000);
                    mLastPWMData = new PWMData (bet, betType, currentLevel, combatPower);
                    MessageData messageData = new MessageData (MessageCmd.RaisePWM, this.mLastPWMData.ToJson ());
                    this.SendPWMMessage (messageData);

                    // The offer is stored in ItemManager statics for a two-player game. The room
                    // is then created with the offer's roomCode as its password.
                    ItemManager.pwmChannelInfo = channelInfo;
                    ItemManager.pwmData = mLastPWMData;
                    ItemManager.maxPlayer = 2;

                    HideLoading ();
                    var gameConfig = CreateGameConfig (2, mLastPWMData.bet, mLastPWMData.betType, null, this.mLastPWMData.roomCode.ToString ());
                    PvPGameFlowHandler.Instance.CreateRoomWithCode (gameConfig);
                });
            } else {
                DialogConfirm.Instance.Show (LocalizationManager.Instance.GetLocalizedValue (betType == BetType.Gold ? LocalizationKey.text_money_not_enough : LocalizationKey.text_gem_not_enough),
                    () => {
                        // Confirming the dialog opens the in-app purchase screen for the missing
                        // currency.
                        DialogInapp.Instance.Show (betType == BetType.Gold ? T_BUY.BLIND_GOLD : T_BUY.BLIND_CRYSTAL, true);
                    });
            }
        });
    }

    void SendPWMMessage (MessageData msg) {
        // pwmPublicChannel records in ItemManager whether the offer went out on a public channel
        // or privately.
        if (channelType == ChannelType.Individual) {
            ItemManager.pwmPublicChannel = false;
            ChatHandler.Instance.SendPrivateMessage (channelInfo, msg);
        } else {
            ItemManager.pwmPublicChannel = true;
            ChatHandler.Instance.SendPublishMessage (channelInfo, msg);
        }
    }

    void ConnectPhoton (System.Action<bool> callback) {
        PvPGameFlowHandler.Instance.Connect (callback);
    }

    void ShowLoading () { Singleton<WaitScene>.Instance.ShowLoading (); }

    void HideLoading () { Singleton<WaitScene>.Instance.HideLoading (); }

    /// <summary>
    /// roomFilters may be null, as in ClickRaisePWMEvent; pasword becomes the room password.
    /// </summary>
    public static PvPGameConfig CreateGameConfig (int maxPlayer, int bet, BetType betType, int[] roomFilters, string pasword = "") {
        return new PvPGameConfig () {
            roomFilters = roomFilters, maxPlayer = maxPlayer, bet = bet, betType = betType, password = pasword
        };
    }

    void InstanceNewSenderWithMessage (ChatUserData userInfo, MessageData msgInfo, Sprite emotionSprite) {
        bool receiver = !ChatHandler.Instance.IsItMe (userInfo);
        // Messages from other players use optChatMessage, and the local player's own use
        // myChatMessage.
        var messageItem = Instantiate (receiver ? optChatMessage : myChatMessage, Vector3.zero, Quaternion.identity, content);
        messageItem.gameObject.name = this.messageIndex.ToString ();
        messageItem.SetAdapter (userInfo, receiver, msgInfo, this.channelType == ChannelType.Individual, emotionSprite);
        mMessages.Add (messageItem);
        this.mLastSenderMessage = messageItem;
        this.messageIndex++;
        this.TruncateMessages ();
    }

    public void TruncateMessages () {
        // Example: a limit of 50 with 53 messages gives deleteNum 3. The three oldest are
        // destroyed and then removed from the list together.
        if (this.messageLimit <= 0 || this.mMessages.Count <= this.messageLimit) {
            return;
        }

        var deleteNum = this.mMessages.Count - this.messageLimit;
        for (int i = 0; i < deleteNum; i++) {
            var message = this.mMessages[i];
            message.Delete ();
        }

        this.mMessages.RemoveRange (0, deleteNum);
    }

    public bool IsTabActive () {
        return tabToggle.isOn;
    }
}
