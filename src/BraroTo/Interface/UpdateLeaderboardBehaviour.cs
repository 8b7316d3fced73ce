/*
 * Sends a user score to the leaderboard without any callback. The reply's status is only written
 * to the Unity log, and errors go to the base handler.
 */
using BraroTo.Data;
using BraroTo.Message.Impl;

public class UpdateLeaderboardBehaviour : RequestBehaviour<UpdateLeaderboardRequest, UpdateLeaderboardResponse>
{
    public void RequestLeaderBoardGlobal(UserScore _userScore)
    {
        UpdateLeaderboardRequest req = new UpdateLeaderboardRequest(_userScore);
        PostRequest(req);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
    }
    public override void Process(UpdateLeaderboardResponse data)
    {
        UnityEngine.Debug.Log("status: " + data.status);
    }
}
