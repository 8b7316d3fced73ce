/*
 * Pushes the player's PvP score to the leaderboard only when its pvpPoint differs from the last
 * score sent, which is cached in GameContext.lastPvPUserScore. The optional callback then gets
 * true on a reply or false on error.
 */
using BraroTo.Data;
using BraroTo.Message.Impl;
using System;

public class UpdatePvPLeaderboardBehaviour : RequestBehaviour<UpdatePvPLeaderboardRequest, UpdatePvPLeaderboardResponse>
{
    private Action<bool> callback;

    public void UpdateUserData(PvPRankUser pvpRankUser, Action<bool> callback = null)
    {
        this.callback = callback;

        PvPUserScore oldScore = TSingleton<GameContext>.Instance.lastPvPUserScore;
        // With no cached score the request always goes ahead. Changes to other fields alone, with
        // the same pvpPoint, are not sent.
        if (oldScore == null || (oldScore != null && oldScore.pvpPoint != pvpRankUser.pvpPoint))
        {
            // User ids of exactly 10 characters are never posted, and the callback is then not
            // called.
            if (pvpRankUser.userId.Length != 10)
            {
                UpdatePvPLeaderboardRequest req = new UpdatePvPLeaderboardRequest();
                req.score = new PvPUserScore();
                req.score.id = pvpRankUser.id;
                req.score.nickname = pvpRankUser.nickname;
                req.score.userId = pvpRankUser.userId;
                req.score.pvpPoint = pvpRankUser.pvpPoint;
                req.score.rank = pvpRankUser.rank;
                req.score.stars = pvpRankUser.stars;
                req.score.badge = pvpRankUser.badge;

                // The cache is set before the reply arrives, so a failed post still blocks a
                // resend of the same pvpPoint.
                TSingleton<GameContext>.Instance.lastPvPUserScore = req.score;

                PostRequest(req);
            }
        }
    }
    public override void OnError(string error)
    {
        base.OnError(error);

        if (callback != null)
        {
            callback(false);
        }
    }
    public override void Process(UpdatePvPLeaderboardResponse data)
    {
        if (callback != null)
        {
            callback(true);
        }
    }
}
