// ChatHandler tells the friend list that a user asks to be a friend.
public delegate void OnFriendRequestEvent(ChatUserData user);
