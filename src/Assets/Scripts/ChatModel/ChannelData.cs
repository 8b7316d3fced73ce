/*
 * Chat channel identity stored as one string, a 10-character id followed by the display name.
 * Parse splits that string and ToChannelInfo joins it back, and channel equality compares ids
 * only.
 */
using System;
using UnityEngine;

public class ChannelData
{
    public string id;
    public string channelName;
    public string fbId { get; set; }

    public ChannelData()
    {

    }

    public ChannelData(string id, string channelName)
    {
        this.id = id;
        this.channelName = channelName;
    }

    public static ChannelData Parse(string channelInfo)
    {
        // Strings shorter than 10 characters become the whole id with an empty name; null becomes
        // an empty id.
        if (channelInfo == null || channelInfo.Length < 10)
        {
            return new ChannelData(channelInfo ?? string.Empty, string.Empty);
        }
        string id = channelInfo.Substring(0, 10);
        string channelName = channelInfo.Substring(10, channelInfo.Length - 10);
        return new ChannelData(id, channelName);
    }

    public static ChannelData Parse(ChatUserData userInfo)
    {
        // ToChannelInfo of the result equals the user's SenderID.
        var channelData = new ChannelData(userInfo.id, userInfo.Nickname);
        channelData.fbId = userInfo.fbId;
        return channelData;
    }

    public string ToChannelInfo()
    {
        return id + channelName;
    }

    public bool IsSameChannel(ChannelData other)
    {
        return id.Equals(other.id);
    }
}
