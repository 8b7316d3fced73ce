using BraroTo.Message.Impl;

// Tells the server that this player is marked as a hacker.
public class MarkUserHackBehaviour : RequestBehaviour<MarkUserHackRequest, MarkUserHackResponse>
{
    public void Request(string userId, bool hack)
    {
        MarkUserHackRequest request = new MarkUserHackRequest();
        request.userId = userId;
        request.hack = hack;
        PostRequest(request, 10);
    }
}
