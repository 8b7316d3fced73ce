// ChatHandler tells the friend list that a friend's online status changed.
public delegate void OnFriendStatusUpdate(StatusData data);
