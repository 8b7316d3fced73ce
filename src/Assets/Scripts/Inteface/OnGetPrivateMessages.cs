// ChatHandler hands on a private message; the channel is the other party.
public delegate void OnGetPrivateMessages(ChannelData channel, ChatUserData sender, MessageData message);
