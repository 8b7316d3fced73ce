// The chat panel (ChatPanelManager with its World and Clan channels, chat heads, friends and emotions), as the
// scenes that show it hold it: Home and the multiplayer menu (EndLessChose).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // An object with its component, its inspector fields set, the rest filled as a scene's are.
    public static T ChatAdd<T>(Transform parent, string name, Action<T> set = null, params Type[] more) where T : Component
    {
        // The extra component types in `more` are added when the object is created, so they are
        // already on it when T is added after it.
        var go = new GameObject(name, more);
        go.transform.SetParent(parent, false);
        T c = go.AddComponent<T>();
        // The caller's setter runs before EngineLoop.FillInspectorFields, so the fields it assigns
        // are in place when the fill runs over the object.
        set?.Invoke(c);
        EngineLoop.FillInspectorFields(new[] { go });
        return c;
    }

    static T ChatPrefab<T>(Func<T> make) where T : Component
    {
        // The factory handed to EngineLoop.Asset has to return a GameObject, so the typed
        // component comes back through this captured local, which the factory assigns.
        T made = null;
        EngineLoop.Asset(() =>
        {
            made = make();
            EngineLoop.FillInspectorFields(new[] { made.gameObject });
            return made.gameObject;
        });
        return made;
    }

    /// <summary>
    /// Each bubble is built through ChatPrefab, with ContentScaler and PositionAlign added at
    /// creation before UIMessageItem.
    /// </summary>
    static UIMessageItem ChatBubble(string name) => ChatPrefab(() =>
        new GameObject(name, typeof(ContentScaler), typeof(PositionAlign)).AddComponent<UIMessageItem>());

    static UIChatChannel ChatChannel(Transform parent, string name, ChannelType type)
    {
        // Every channel built here gets its own two bubble prefabs and its own play-with-me item
        // prefab, so one call makes three new prefabs.
        UIMessageItem opt = ChatBubble("OptMessage"), mine = ChatBubble("MyMessage");
        UIPlayWithMeItem pwm = ChatPrefab(() => ChatAdd<UIPlayWithMeItem>(null, "PwmItem", null, typeof(ImageChange)));
        return ChatAdd<UIChatChannel>(parent, name, c =>
        {
            c.channelType = type;
            c.optChatMessage = opt;
            c.myChatMessage = mine;
            c.pwmItemPrefab = pwm;
            c.notification = ChatAdd<FriendNotification>(c.transform, "Noti", n => n.isFriendNotification = false);
            // Content is a bare child transform with no components.
            c.content = new GameObject("Content").transform;
            c.content.SetParent(c.transform, false);
        });
    }

    /// The chat panel's canvas, hidden until the player opens the chat.
    public static GameObject ChatCanvas(ScreenLocate locate)
    {
        var root = new GameObject("ChatCanvas");
        // The root is built inactive and only activated at the end, once every field below has
        // been set.
        root.SetActive(false);
        Transform t = root.transform;
        // Three emotions, codes e1 to e3, each created with Button and Image and stored in the
        // same order in the array EmotionManager gets.
        var emotions = new[] { "e1", "e2", "e3" }.Select(code => ChatAdd<Emotion>(t, "Emotion " + code, e => e.code = code, typeof(Button), typeof(Image))).ToArray();
        // Each Image gets a sprite covering a whole blank 8×8 texture, with its pivot at zero.
        foreach (Emotion e in emotions) e.GetComponent<Image>().sprite = Sprite.Create(new Texture2D(8, 8), new Rect(0, 0, 8, 8), Vector2.zero);
        ChatAdd<EmotionManager>(t, "EmotionPanel", m => m.emontionList = emotions);
        ChatAdd<ChatPanelManager>(t, "ChatPanel", p => p.screenLocate = locate);
        // World and Clan are live children of the canvas, while the private channel is built as a
        // parentless prefab and later handed to UIChannelManager as the template for one-to-one
        // chats.
        UIChatChannel world = ChatChannel(t, "World", ChannelType.World), clan = ChatChannel(t, "Clan", ChannelType.Clan);
        UIChatChannel individual = ChatPrefab(() => ChatChannel(null, "PrivateChannel", ChannelType.Individual));
        // Only the Clan channel keeps whatever clanMsg and goClanButton the fill gave it. World
        // and the private template have both cleared.
        world.clanMsg = individual.clanMsg = null;
        world.goClanButton = individual.goClanButton = null;
        UIChatHeadItem head = ChatPrefab(() => ChatAdd<UIChatHeadItem>(null, "ChatHead", h =>
            h.notification = ChatAdd<FriendNotification>(h.transform, "Noti", n => n.isFriendNotification = false), typeof(Animator), typeof(Toggle)));
        Transform heads = new GameObject("ChatHeads").transform, friendList = new GameObject("FriendList").transform;
        heads.SetParent(t, false);
        friendList.SetParent(t, false);
        ChatAdd<UIChannelManager>(t, "Channels", m =>
        {
            m.publicChannels = new[] { world, clan };
            m.chatChannelPrefab = individual;
            m.chatHeadItemPrefab = head;
            m.chatHeadContent = heads;
        });
        ChatAdd<UIFriendManager>(t, "Friends", f =>
        {
            f.fiendItemPrefab = ChatPrefab(() => ChatAdd<UIFriendItem>(null, "FriendItem"));
            f.fiendRequestItemPrefab = ChatPrefab(() => ChatAdd<UIFriendRequestItem>(null, "FriendRequestItem"));
            f.friendListContent = friendList;
        });
        ChatAdd<FriendNotification>(t, "FriendTabNoti");
        // The same head bar object is handed to the scaler below, together with the chat head
        // content it sizes.
        UIAutoScaleChannel headBar = ChatAdd<UIAutoScaleChannel>(t, "HeadBar", a => a.egnordScaleSize = true);
        ChatAdd<ChatPanelScaleManager>(t, "Scaler", s => { s.chatHeadContent = heads; s.chatHead = headBar; });
        root.SetActive(true);
        return root;
    }
}
