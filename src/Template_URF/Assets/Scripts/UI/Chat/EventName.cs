// The events that EventManager passes between the chat panel's parts (and the arena's join).
public enum EventName
{
    ChatClickEvent,
    ActivePrivateChannel,
    DeleteChatConversationEvent,
    AddFriendEvent,
    AddFriendSuccessEvent,
    AcceptFriendRequestEvent,
    AcceptFriendRequestSucessEvent,
    DenyFriendRequestEvent,
    RemainFriendRequestEvent,
    UnfriendEvent,
    FriendStatusUpdateEvent,
    JointPWMEvent,
    /// <summary>
    /// JoinArena is the one event here that serves the arena rather than the chat panel.
    /// </summary>
    JoinArena
}
