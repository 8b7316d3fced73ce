// ChatHandler hands on the messages of a subscribed channel.
public delegate void OnGetMessages(ChannelData channel, ChatUserData[] senders, MessageData[] messages);
