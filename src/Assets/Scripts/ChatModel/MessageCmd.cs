// What a chat message carries: text or an emotion, a friend request, or a play-with-me bet's raise, join or cancel.
public enum MessageCmd
{
    Chat,
    FriendRequest,
    RaisePWM,
    JointPWM,
    CancelPWM
}
