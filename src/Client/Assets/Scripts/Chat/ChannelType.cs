// The kind of a chat channel: the public world channel, the clan's, or a private conversation.
public enum ChannelType
{
    World,
    Clan,
    Individual
}
