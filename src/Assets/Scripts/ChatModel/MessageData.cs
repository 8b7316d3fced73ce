/*
 * Chat message payload made of a command, text content and sender Facebook id, sent over Photon as
 * a JSON string through JsonFx serialize and deserialize.
 */
using UnityEngine;
using JsonFx.Json;

public class MessageData
{
    public MessageCmd cmd;
    public string content;
    public string fbId;

    public MessageData()
    {
    }

    public MessageData(MessageCmd cmd, string content)
    {
        this.cmd = cmd;
        this.content = content;
    }

    public static MessageData Parse(string message)
    {
        return JsonReader.Deserialize<MessageData>(message);
    }

    public string ToMessage()
    {
        return JsonWriter.Serialize(this);
    }
}
