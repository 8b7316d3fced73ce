// Chat, friends and Facebook: the chat panel built as the multiplayer menu holds it, the other chat user
// as a second Photon Chat stand-in client, the Facebook stand-in's local user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using Facebook.Unity;
using Localization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ChatTests
{
    /// <summary>
    /// World and Clan are the channel names the other clients subscribe to. Clan begins with the
    /// clan id that the first test passes to Open, and the test expects messages on it to reach the
    /// player's Clan tab, so the id and this name have to agree.
    /// </summary>
    const string World = "ADIDIDIDA0World", Clan = "clan000001Clan";

    // Another player's chat client.
    class Other : IChatClientListener
    {
        /// <summary>
        /// The client connects in the constructor, but callbacks only arrive when Until calls
        /// Service on it. An Other that is not in the others list therefore never becomes ready.
        /// </summary>
        public readonly ChatClient client;
        public readonly ChatUserData user;
        /// <summary>
        /// got keeps every channel message that is delivered, with no sender filter. The send test
        /// counts the rival's own published messages in it: its fourth entry comes after one
        /// message from the player and two of its own. privates does filter by sender.
        /// </summary>
        public readonly List<(string channel, string sender, MessageData msg)> got = new List<(string, string, MessageData)>();
        public readonly List<(string sender, MessageData msg)> privates = new List<(string, MessageData)>();
        /// <summary>
        /// These are the public channels to join after connecting. The list is empty for a client
        /// that only talks privately.
        /// </summary>
        readonly string[] channels;
        /// <summary>
        /// ready becomes true at connect time when there are no channels, otherwise on the
        /// subscribe answer. Join waits on it.
        /// </summary>
        public bool ready;

        public Other(string id, string name, params string[] channels)
        {
            user = new ChatUserData(id, name);
            this.channels = channels;
            client = new ChatClient(this);
            // The client authenticates as user.SenderID, so everything it sends carries that
            // sender. Joining with the player's own id is how the reconnect test makes the
            // player's connection drop.
            client.Connect("", "1.0", new AuthenticationValues(user.SenderID));
        }

        /// <summary>
        /// Say publishes a MessageData serialized by ToMessage, and false turns off webhook
        /// forwarding. Tell sends to the target's SenderID.
        /// </summary>
        public void Say(string channel, MessageCmd cmd, string text) => client.PublishMessage(channel, new MessageData(cmd, text).ToMessage(), false);
        public void Tell(ChatUserData to, MessageCmd cmd, string text) => client.SendPrivateMessage(to.SenderID, new MessageData(cmd, text).ToMessage());

        public void OnConnected()
        {
            // The 0 asks for no history, so these clients see only messages sent after they
            // subscribe.
            ready = channels.Length == 0;
            if (!ready) client.Subscribe(channels, 0);
        }
        /// <summary>
        /// The per-channel results are ignored, so any subscribe answer counts as ready.
        /// </summary>
        public void OnSubscribed(string[] channels, bool[] results) => ready = true;
        public void OnGetMessages(string channelName, string[] senders, object[] messages)
        {
            // senders and messages are parallel arrays, and each message is a string parsed back
            // into a MessageData.
            for (int i = 0; i < senders.Length; i++) got.Add((channelName, senders[i], MessageData.Parse((string)messages[i])));
        }
        public void OnPrivateMessage(string sender, object message, string channelName)
        {
            // Photon echoes a sent private message back to its sender. Dropping the client's own
            // id keeps only incoming messages in privates.
            if (sender != user.SenderID) privates.Add((sender, MessageData.Parse((string)message)));
        }
        public void DebugReturn(DebugLevel level, string message) { }
        public void OnDisconnected() { }
        public void OnChatStateChange(ChatState state) { }
        public void OnUnsubscribed(string[] channels) { }
        public void OnStatusUpdate(string user, int status, bool gotMessage, object message) { }
    }

    /// <summary>
    /// This list is static and shared by every test. Open clears it, so clients from an earlier
    /// test stop being serviced.
    /// </summary>
    static readonly List<Other> others = new List<Other>();

    /// <summary>
    /// Until runs the engine loop with a limit of 20f, servicing every other client before each
    /// check of the condition. On timeout the failure message lists the exceptions EngineLoop
    /// collected.
    /// </summary>
    static void Until(Func<bool> condition) =>
        Assert.True(EngineLoop.RunUntil(() => { foreach (Other o in others.ToArray()) o.client.Service(); return condition(); }, 20f),
            string.Join("\n", EngineLoop.Exceptions));

    static Other Join(string id, string name, params string[] channels)
    {
        // Join adds the client to others before waiting, because Until only services clients in
        // that list; otherwise the client could never become ready.
        var o = new Other(id, name, channels);
        others.Add(o);
        Until(() => o.ready);
        return o;
    }

    // What the first scene leaves to the others: the sound and the language table.
    static void Boot()
    {
        // The object starts inactive so FillInspectorFields can set SoundManager's fields before
        // Unity runs its Awake on SetActive(true).
        var sound = new GameObject("SoundManager");
        sound.SetActive(false);
        sound.AddComponent<SoundManager>();
        EngineLoop.FillInspectorFields(new[] { sound });
        sound.SetActive(true);
        // Boot waits until the localization table reports ready before returning.
        Until(() => TSingleton<LocalizationManager>.Instance.GetIsReady());
    }

    /// <summary>
    /// Tab looks a tab up by its object name, "World" or "Clan" in these tests.
    /// </summary>
    static UIChatChannel Tab(string name) => Play.Find<UIChatChannel>(name);
    static T Popup<T>() where T : MonoBehaviour => ABIPlugins.SingletonPopup<T>.Instance;
    /// <summary>
    /// Only UIMessageItem bubbles are joined, with "|" between them. Messages merged into one
    /// bubble are separated by a newline inside its text, as in "one\ntwo".
    /// </summary>
    static string Bubbles(UIChatChannel c) => string.Join("|", c.mMessages.OfType<UIMessageItem>().Select(m => m.chatMessage.text));

    // A new start to Home, whose scene holds the chat panel; the player's name and clan as given.
    static void Open(string name = "Ace", string clanId = null)
    {
        // Clearing others here detaches clients left over from a previous test.
        others.Clear();
        Play.Home(5, () =>
        {
            PlayerPrefs.SetString("countryCode", "FR");
            // With no clanId, no clan prefs are written. A null name deletes NameUser, so opening
            // the chat asks for a name first.
            if (clanId != null) { PlayerPrefs.SetString("ClanName", "Stars"); PlayerPrefs.SetString("clanId", clanId); }
            if (name == null) PlayerPrefs.DeleteKey("NameUser");
        });
    }

    static void Connect()
    {
        // Connect assumes a name is already set. Without one, the click only shows the name popup,
        // as the first test shows.
        Play.Find<ChatPanelManager>().showButton.onClick.Invoke();
        Until(() => Play.Find<ChatPanelManager>().isShowed);
    }

    static void Send(UIChatChannel channel, string text)
    {
        // Send waits 5 seconds first so the send-rate limit lets the message through. Five
        // messages 5 seconds apart pass, per the rate test.
        EngineLoop.RunSeconds(5f);
        Assert.True(channel.InputFieldChat.interactable);
        channel.InputFieldChat.text = text;
        // Invoking onEndEdit with the text submits it as if the player had finished typing.
        channel.InputFieldChat.onEndEdit.Invoke(text);
    }

    [Fact]
    public void OpenChatAsksForANameThenJoinsWorldAndClanWithTheirHistory()
    {
        Open(name: null, clanId: "clan000001");
        // Rival publishes before the player connects, so the player's tabs can only show these
        // messages as channel history.
        Other rival = Join("rival00001", "Rival", World, Clan);
        rival.Say(World, MessageCmd.Chat, "hello pilots");
        rival.Say(Clan, MessageCmd.Chat, "clan war at 8");
        var panel = Play.Find<ChatPanelManager>();

        // The first click only opens the name popup and leaves the chat unconnected.
        panel.showButton.onClick.Invoke();
        Assert.True(Popup<UIInputName>().gameObject.activeSelf);
        Assert.False(ChatHandler.Instance.IsConnected);

        PlayerPrefs.SetString("NameUser", "Ace");
        Connect();
        Until(() => Tab("World").mMessages.Count == 1 && Tab("Clan").mMessages.Count == 1);
        Assert.Equal("ChatShowAnimation", panel.animator.CurrentState);
        Assert.Equal("hello pilots", Bubbles(Tab("World")));
        Assert.Contains("Rival", ((UIMessageItem)Tab("World").mMessages[0]).userInfo.text);
        Assert.Equal("clan war at 8", Bubbles(Tab("Clan")));
        Assert.True(Tab("Clan").InputFieldChat.interactable);
    }

    [Fact]
    public void SendToWorldCutsLongTextRefusesTooSoonAndMergesASendersMessages()
    {
        Open();
        Other rival = Join("rival00001", "Rival", World);
        Connect();
        UIChatChannel world = Tab("World");

        // A 120-character message arrives at the rival cut to 100 characters.
        Send(world, new string('x', 120));
        Until(() => rival.got.Count == 1);
        Assert.Equal(new string('x', 100), rival.got[0].msg.content);
        // This second send skips Send's 5-second wait. It is refused with a dialog whose text
        // mentions seconds, and nothing is published.
        world.InputFieldChat.text = "again";
        world.InputFieldChat.onEndEdit.Invoke("again");
        Assert.True(Popup<DialogConfirm>().gameObject.activeSelf);
        Assert.Contains("seconds", Popup<DialogConfirm>().txtMessage.text);

        // Two messages in a row from one sender merge into one bubble. The tab then has 2 items:
        // the player's own message and the merged "one\ntwo".
        rival.Say(World, MessageCmd.Chat, "one");
        rival.Say(World, MessageCmd.Chat, "two");
        Until(() => Bubbles(world).EndsWith("one\ntwo"));
        Assert.Equal(2, world.mMessages.Count);

        // The wait keeps the emotion inside the rate limit. It is the rival's fourth received
        // message: the player's text, "one", "two", then "e2".
        EngineLoop.RunSeconds(5f);
        Play.Click(world.emotionButton);
        Play.Find<Emotion>("Emotion e2").button.onClick.Invoke();
        Until(() => rival.got.Count == 4 && world.mMessages.Count == 3);
        Assert.Equal("e2", rival.got[3].msg.content);
        Assert.True(world.mMessages.Last().isEmotionMsg);
    }

    [Fact]
    public void AChatDropAfterAVisitToThePvPMenuAsksToReconnect()
    {
        Open();
        Connect();
        // The trip to the multiplayer menu scene and back to Home comes before the second Connect.
        // The drop is checked only after this round trip.
        Play.Find<HomeController>().btnMultiplayer.onClick.Invoke();
        Until(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "EndLessChose");
        Play.ToHome();
        Connect();

        // The player signs in to the chat elsewhere: this connection drops.
        Join(ChatUserData.Create("Ace").id, "Ace");
        Until(() => !ChatHandler.Instance.IsConnected);
        Assert.True(Popup<DialogConfirm>().gameObject.activeSelf);
        Assert.Equal(LocalizationManager.Instance.GetLocalizedValue(LocalizationKey.text_disconnect_chat_msg), Popup<DialogConfirm>().txtMessage.text);
    }

    [Fact]
    public void SixthMessageWithinAMinuteIsRefused()
    {
        Play.Fresh();
        // Times are measured from the validator's creation. Checks at 5, 10, 15, 20 and 25 seconds
        // pass, the one at 30 is refused, and the one at 61 passes again.
        var validator = new ChatTimeValidator();
        for (int i = 0; i < 5; i++)
        {
            EngineLoop.RunSeconds(5f);
            Assert.True(validator.IsCanSendNextMsg());
        }
        EngineLoop.RunSeconds(5f);
        Assert.False(validator.IsCanSendNextMsg());
        EngineLoop.RunSeconds(31f);
        Assert.True(validator.IsCanSendNextMsg());
    }

    [Fact]
    public void PrivateChatOpensFromAnAvatarAndOnAnIncomingMessageAndIsDeleted()
    {
        Open();
        // Zed joins no channels and only sends private messages.
        Other rival = Join("rival00001", "Rival", World), zed = Join("zedzed0001", "Zed");
        Connect();
        rival.Say(World, MessageCmd.Chat, "pm me");
        Until(() => Tab("World").mMessages.Count == 1);
        Transform heads = Play.Find<UIChannelManager>().chatHeadContent;

        // Clicking the avatar of a World message must create exactly one individual channel,
        // titled with the sender's name.
        Tab("World").mMessages[0].OnAvatarClick();
        UIChatChannel pm = UnityEngine.Object.FindObjectsOfType<UIChatChannel>().Single(c => c.channelType == ChannelType.Individual);
        Assert.Equal("Rival", pm.channelNameText.text);
        Send(pm, "psst");
        Until(() => rival.privates.Count == 1);
        Assert.Equal("psst", rival.privates[0].msg.content);
        // The rival answers the player's sender id, taken from the private message it received.
        // The reply must land in the same channel as "psst".
        rival.Tell(ChatUserData.Parse(rival.privates[0].sender), MessageCmd.Chat, "ok");
        Until(() => Bubbles(pm) == "psst|ok");

        // An unprompted private message from Zed opens a second chat head marked "!" instead of a
        // count.
        zed.Tell(ChatUserData.Parse(rival.privates[0].sender), MessageCmd.Chat, "hey");
        Until(() => heads.childCount == 2);
        UIChatHeadItem zedHead = heads.GetComponentsInChildren<UIChatHeadItem>().Single(h => h.info.name == "Zed");
        Assert.Equal("!", zedHead.notification.number.text);

        // Deleting Zed's conversation removes its head and its channel. The Rival channel must
        // survive.
        zedHead.OnDeleteConversationClick();
        Assert.Equal(1, heads.childCount);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<UIChatChannel>(), c => c.channelType == ChannelType.Individual);
    }

    [Fact]
    public void FriendRequestAcceptedSavesTheFriendAndShowsItsStatus()
    {
        Open();
        Other rival = Join("rival00001", "Rival");
        Connect();
        var friends = Play.Find<UIFriendManager>();
        ChatUserData me = ChatUserData.Create("Ace");

        // The request is sent privately to the player's ChatUserData, built with the same Create
        // call the player uses for the name "Ace".
        rival.Tell(me, MessageCmd.FriendRequest, "Hi");
        Until(() => Play.Find<UIFriendRequestItem>() != null);
        Assert.Equal("1", Play.Find<FriendNotification>("FriendTabNoti").number.text);
        // Accepting removes the request item, resets the tab count from 1 to 0 and writes the
        // rival's id into the FriendListB pref.
        Play.Find<UIFriendRequestItem>().OAddFriendClick();
        Assert.Null(Play.Find<UIFriendRequestItem>());
        Assert.Equal("0", Play.Find<FriendNotification>("FriendTabNoti").number.text);
        Assert.Contains("rival00001", PlayerPrefs.GetString("FriendListB"));

        // After acceptance, the rival's online status has to reach the friend item's text.
        rival.client.SetOnlineStatus(ChatUserStatus.Playing);
        Until(() => Play.Find<UIFriendItem>().onlineStateText.text == "Playing");

        // Unfriending removes the rival from both the saved pref and ChatHandler's list.
        Play.Find<UIFriendItem>().OnUnfriendClick();
        Assert.DoesNotContain("rival00001", PlayerPrefs.GetString("FriendListB"));
        Assert.False(ChatHandler.Instance.IsFriend(rival.user));
    }

    [Fact]
    public void AddFriendFromAChatHeadSendsARequestAndTheFiftyFirstIsRefused()
    {
        Open();
        var list = new FriendListData();
        // 49 saved friends are created with ids friend0000 to friend0048. They are written as JSON
        // before Connect, and the panel loads them: 49 rows.
        for (int i = 0; i < 49; i++) list.friendsList.Add(new ChatUserData("friend" + i.ToString("0000"), "F" + i));
        PlayerPrefs.SetString("FriendListB", JsonFx.Json.JsonWriter.Serialize(list));
        Other rival = Join("rival00001", "Rival"), zed = Join("zedzed0001", "Zed");
        Connect();
        Assert.Equal(49, Play.Find<UIFriendManager>().friendListContent.childCount);

        // Firing ChatClickEvent with the rival's channel data opens a chat head for the rival
        // without any message.
        EventManager.TriggerEvent(EventName.ChatClickEvent, ChannelData.Parse(rival.user));
        Play.Find<UIChatHeadItem>().OnAddFriendClick();
        Until(() => rival.privates.Count == 1);
        Assert.Equal(MessageCmd.FriendRequest, rival.privates[0].msg.cmd);
        Assert.False(Play.Find<UIChatHeadItem>().addFriendButton.activeSelf);
        // Sending the request already counts as a friend: the count goes from 49 to 50 before any
        // answer, and the add button is hidden.
        Assert.Equal(50, ChatHandler.Instance.FriendList.Count);

        // A 51st add is refused with a dialog, the count stays at 50, and nothing is sent to Zed.
        EventManager.TriggerEvent(EventName.AddFriendEvent, zed.user);
        Assert.Equal("Reach max friend", Popup<DialogConfirm>().txtMessage.text);
        Assert.Equal(50, ChatHandler.Instance.FriendList.Count);
        Assert.Empty(zed.privates);
    }

    [Fact]
    public void PlayWithMeRaiseGoesToWorldAndCreatesTheRoomAndTheOpponentJoinsByItsCode()
    {
        Open();
        PlayerPrefs.SetInt("Level", 10);
        PlayerPrefs.SetInt("Gold", 5000);
        PlayerPrefs.SetInt("CombatPower", 60000);
        // Combat power is set both in the prefs and in ItemManager's static field. The raised
        // offer is expected to carry 60000.
        ItemManager.combatPower = 60000;
        Other rival = Join("rival00001", "Rival", World);
        Connect();
        UIChatChannel world = Tab("World");

        Play.Click(world.pwmButton);
        EngineLoop.Run(1);
        // The 1k button raises a 1000-gold bet. The offer carries level 10 and combat 60000, and
        // its room code becomes the PvP config password, so the room is created with that code.
        Popup<PWMModePopup>().button1k.onClick.Invoke();
        Until(() => rival.got.Count == 1);
        PWMData raised = PWMData.Parse(rival.got[0].msg.content);
        Assert.Equal(MessageCmd.RaisePWM, rival.got[0].msg.cmd);
        Assert.Equal((1000, BetType.Gold, 10, 60000), (raised.bet, raised.betType, raised.level, raised.combat));
        Assert.Equal(raised.roomCode, PvPGameFlowHandler.Instance.Config.password);

        // A rival offer of 3000 gold at level 12 shows as a second play-with-me item after the
        // player's own.
        var offer = new PWMData(3000, BetType.Gold, 12, 90000);
        rival.Say(World, MessageCmd.RaisePWM, offer.ToJson());
        Until(() => world.mMessages.OfType<UIPlayWithMeItem>().Count() == 2);
        UIPlayWithMeItem item = world.mMessages.OfType<UIPlayWithMeItem>().Last();
        Assert.Equal("12", item.level.text);
        // Joining sends JointPWM with the offer's room code, switches the config password to that
        // code and disables the item's button.
        item.OnClickJointPWM();
        Until(() => rival.got.Any(g => g.msg.cmd == MessageCmd.JointPWM));
        Assert.Equal(offer.roomCode, PWMData.Parse(rival.got.Last().msg.content).roomCode);
        Assert.Equal(offer.roomCode, PvPGameFlowHandler.Instance.Config.password);
        Assert.False(item.pwmButton.interactable);
    }

    [Fact]
    public void PlayWithMeIsRefusedWithoutTheLevelOrTheGold()
    {
        Open();
        PlayerPrefs.SetInt("Level", 3);
        Other rival = Join("rival00001", "Rival", World);
        Connect();
        UIChatChannel world = Tab("World");

        // At level 3 the raise is refused with a message asking for level 4. Nothing is published.
        world.ClickRaisePWMEvent();
        EngineLoop.Run(1);
        Popup<PWMModePopup>().button1k.onClick.Invoke();
        Assert.Equal("Pass level 4 of the campaign first!", Popup<DialogConfirm>().txtMessage.text);

        // Raising the level lets the gem bet through to the next check, which refuses it for lack
        // of gems. Nothing is published even after 4 seconds.
        PlayerPrefs.SetInt("Level", 10);
        Popup<DialogConfirm>().btnYes.onClick.Invoke();
        world.ClickRaisePWMEvent();
        EngineLoop.Run(1);
        Popup<PWMModePopup>().button4crystal.onClick.Invoke();
        Assert.Equal("Not enough gems!", Popup<DialogConfirm>().txtMessage.text);
        EngineLoop.RunSeconds(4f);
        Assert.Empty(rival.got);
    }

    // The PvP match's side of the quick chat: it sends what the panel asks and calls back with the opponent's.
    class Match : GameManager
    {
        /// <summary>
        /// sent records what the chat asks the match to send: quick-chat codes as numbers, and the
        /// words "replay" and "gochat".
        /// </summary>
        public readonly List<string> sent = new List<string>();
        /// <summary>
        /// Awake only sets Instance, which is how the chat code finds this match. The other
        /// lifecycle overrides are empty, so no match logic runs.
        /// </summary>
        public override void Awake() => Instance = this;
        public override void OnEnable() { }
        public override void OnDisable() { }
        public override void Start() { }
        public override void Update() { }
        public override void RegisterReplay() => sent.Add("replay");
        public override void RegisterGoChat() => sent.Add("gochat");
        public override void SendShortChat(int chatCode) => sent.Add(chatCode.ToString());
    }

    static (InGameChatManager chat, Match match) MatchChat()
    {
        Play.Fresh();
        Boot();
        // The room is created with code "ab12c" and a 1000-gold bet before the match objects
        // exist.
        PvPGameFlowHandler.Instance.CreateRoomWithCode(UIQuickPlay1vs1.CreateGameConfig(2, 1000, BetType.Gold, null, "ab12c"));
        var root = new GameObject("PvPMatch");
        // The root stays inactive while the fields are wired, so the components wake up with their
        // references set. MatchChat builds 5 emotion buttons, 3 mood buttons and a mood view for
        // each side.
        root.SetActive(false);
        Transform t = root.transform;
        Match match = Scenes.ChatAdd<Match>(t, "GameManager");
        Button[] emotions = Enumerable.Range(1, 5).Select(i => Scenes.ChatAdd<Button>(t, "Emotion" + i)).ToArray();
        Button[] moods = Enumerable.Range(1, 3).Select(i => Scenes.ChatAdd<Button>(t, "Mood" + i)).ToArray();
        ChatMood mine = Scenes.ChatAdd<ChatMood>(t, "MyMood", m => m.emotion = Scenes.ChatAdd<ImageChange>(m.transform, "Emotion", null, typeof(Image)));
        ChatMood opt = Scenes.ChatAdd<ChatMood>(t, "OptMood", m => m.emotion = Scenes.ChatAdd<ImageChange>(m.transform, "Emotion", null, typeof(Image)));
        InGameChatManager chat = Scenes.ChatAdd<InGameChatManager>(t, "InGameChat", c =>
        {
            c.emotionButtons = emotions;
            c.moodMsgButtons = moods;
            c.myChatMood = mine;
            c.optChatMood = opt;
        });
        root.SetActive(true);
        EngineLoop.Run(1);
        return (chat, match);
    }

    [Fact]
    public void InMatchEmotionThenReplayHandshakeWithTheOpponent()
    {
        var (chat, match) = MatchChat();
        PlayerPrefs.SetInt("Gold", 2000);

        // Emotion button index 1 sends code 2 and locks the control button. About two seconds
        // later it sends -1.
        chat.emotionButtons[1].onClick.Invoke();
        Assert.False(chat.controlButton.interactable);
        EngineLoop.RunSeconds(2.1f);
        Assert.Equal(new[] { "2", "-1" }, match.sent);

        // With 2000 gold, the opponent's replay request turns the button into "Accept". Pressing
        // it sends "replay" then code 10, and the text becomes "Accepted".
        chat.OpponentRegisterReplay();
        Assert.Equal("Accept", chat.replayAfterMatchStatus.text);
        Assert.True(chat.panelNoti.activeSelf);
        Assert.False(chat.goChatAfterMatchButton.interactable);
        chat.replayAfterMatchButton.onClick.Invoke();
        Assert.Equal(new[] { "2", "-1", "replay", "10" }, match.sent);
        Assert.Equal("Accepted", chat.replayAfterMatchStatus.text);
        Assert.True(chat.IsReplayAfterMatch());

        // Code 10 from the opponent shows as "Replay accepted".
        chat.ShowOptShortChat(10);
        Assert.Equal("Replay accepted", chat.optChatMood.message.text);
    }

    [Fact]
    public void InMatchGoChatWaitsForTheOpponentAndTheReplayNeedsTheBet()
    {
        var (chat, match) = MatchChat();
        // With 0 gold, replay opens a dialog and sends nothing.
        PlayerPrefs.SetInt("Gold", 0);
        chat.replayAfterMatchButton.onClick.Invoke();
        Assert.True(Popup<DialogConfirm>().gameObject.activeSelf);
        Assert.Empty(match.sent);

        // Go chat sends "gochat" and code 11 but stays "Waiting" until the opponent registers. The
        // opponent's sender id is then stored.
        chat.goChatAfterMatchButton.onClick.Invoke();
        Assert.Equal(new[] { "gochat", "11" }, match.sent);
        Assert.Equal("Waiting", chat.goChatAfterMatchStatus.text);
        Assert.False(chat.IsGoChatAfterMatch());
        chat.OpponentRegisterGoChat("rival00001Rival");
        Assert.Equal("Accepted", chat.goChatAfterMatchStatus.text);
        Assert.True(chat.IsGoChatAfterMatch());
        Assert.Equal("rival00001Rival", chat.optChatSenderId);
    }

    [Fact]
    public void FacebookLoginSetsTheUserAsksTheFriendsAndGivesTheLoginGold()
    {
        Play.Fresh();
        // Play.Server and DungRequestBehaviour.Instance are read and discarded. Only their access
        // before the login matters here.
        _ = Play.Server;
        GAMESTATE.ListIdFriend.Clear();
        PlayerPrefs.SetString("currentID", "device0001");
        _ = DungRequestBehaviour.Instance;
        FBManager fb = new GameObject("FBManager").AddComponent<FBManager>();
        EngineLoop.Run(1);
        bool done = false;

        // The callback sets done only on success.
        fb.OnLoginClick(ok => done = ok);
        Until(() => done);
        Assert.True(fb.isLogin);
        // The access token's user id becomes GAMESTATE.user_id, the chat's facebookId and
        // currentID, replacing the "device0001" set above. Login also leaves 1000 gold.
        Assert.Equal(AccessToken.CurrentAccessToken.UserId, GAMESTATE.user_id);
        Assert.Equal(GAMESTATE.user_id, ChatHandler.Instance.facebookId);
        Assert.Equal(GAMESTATE.name, PlayerPrefs.GetString("NameUser"));
        Assert.Equal(GAMESTATE.user_id, PlayerPrefs.GetString("currentID"));
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));

        var ava = new GameObject("Avatar").AddComponent<RawImage>();
        FBAvatarDownloader.Instance.LoadOrDownloadAvatar(ava, GAMESTATE.user_id);
        Until(() => ava.texture != null);
        var again = new GameObject("Avatar2").AddComponent<RawImage>();
        // A second load for the same id must reuse the same texture object, not download a new
        // one.
        FBAvatarDownloader.Instance.LoadOrDownloadAvatar(again, GAMESTATE.user_id);
        Assert.Same(ava.texture, again.texture);
    }

    [Fact]
    public void InviteRewardsPayTheFirstLoginAndEachFriendTierOnce()
    {
        Play.Fresh();
        FB.LogInWithReadPermissions(null, null);
        FBManager fb = new GameObject("FBManager").AddComponent<FBManager>();
        // Login state and a friend count of 3 are set directly on FBManager. The SDK login above
        // runs with null permissions and callback.
        fb.isLogin = true;
        fb.countFriend = 3;
        var root = new GameObject("SceneCoin");
        root.SetActive(false);
        // There are 4 claim buttons and 4 gold tier images, wired in before the button wakes.
        EventClickButton[] claims = Enumerable.Range(1, 4).Select(i => Scenes.ChatAdd<EventClickButton>(root.transform, "Claim" + i, null, typeof(ImageChange))).ToArray();
        ImageChange[] tiers = Enumerable.Range(1, 4).Select(i => Scenes.ChatAdd<ImageChange>(root.transform, "Gold" + i)).ToArray();
        FaceBookLoginButton button = Scenes.ChatAdd<FaceBookLoginButton>(root.transform, "FaceBookButton", b => { b.claimGold = claims; b.listGold = tiers; }, typeof(ImageChange));
        root.SetActive(true);
        EngineLoop.Run(1);
        // Startup already gives the 1000-gold login reward, and the friend count shows as "3".
        Assert.Equal(1000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal("3", button.coutFriend.text);

        // Gold goes from 1000 to 6000: claim 1 pays 5000 once, the repeat adds nothing, and claim
        // 2 pays nothing with 3 friends. GoldInvite2 is set to 1 and GoldInvite3 stays 0.
        button.claimGold[1].OnMouseUpAsButton();
        button.claimGold[1].OnMouseUpAsButton();
        button.claimGold[2].OnMouseUpAsButton();
        Assert.Equal(6000, PlayerPrefs.GetInt("Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("GoldInvite2"));
        Assert.Equal(0, PlayerPrefs.GetInt("GoldInvite3"));
    }

    [Fact]
    public void ShareWritesTheScreenshotItSends()
    {
        Play.Fresh();
        string path = Path.Combine(Application.persistentDataPath, Share.FileName);
        // The old file is deleted first, so the assert proves this share wrote it.
        if (File.Exists(path)) File.Delete(path);
        Share.Instance.ShareScreenshotWithText("my ranking");
        EngineLoop.Run(2);
        Assert.True(File.Exists(path));
    }
}
