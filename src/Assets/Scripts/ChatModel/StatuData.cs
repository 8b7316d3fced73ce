/*
 * Bundles a status update for subscribers. The sender string is parsed into a ChatUserData
 * (10-character id plus name), and GetReadableStatus turns the numeric status into display text.
 */
using UnityEngine;

public class StatusData
{
    public ChatUserData user;
    public int status;
    public bool gotMessage;
    public object message;


    public StatusData(string sender, int status, bool gotMessage = false, object message = null)
    {
        // Parsing here lets subscribers compare users with IsSameUser without splitting strings
        // themselves.
        user = ChatUserData.Parse(sender);
        this.status = status;
        this.gotMessage = gotMessage;
        this.message = message;
    }

    public string GetReadableStatus()
    {
        string readableStatus;
        // Any value without its own case, such as ChatUserStatus.Offline, reads as "Offline".
        switch (status)
        {
            case ChatUserStatus.Invisible:
                readableStatus = "Invisible";
                break;
            case ChatUserStatus.Online:
                readableStatus = "Online";
                break;
            case ChatUserStatus.Away:
                readableStatus = "Away";
                break;
            case ChatUserStatus.DoNotDisturb:
                readableStatus = "Do not disturb";
                break;
            case ChatUserStatus.LookingGame:
                readableStatus = "Looking For Game/Group";
                break;
            case ChatUserStatus.Playing:
                readableStatus = "Playing";
                break;
            default:
                readableStatus = "Offline";
                break;
        }

        return readableStatus;
    }

}
