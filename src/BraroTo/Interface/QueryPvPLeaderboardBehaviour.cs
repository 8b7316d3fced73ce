/*
 * RequestLeaderboard keeps the callback and asks for 50 rows, either global or limited to the
 * user's badge. The answer, or an error, comes back through that single callback field, so only
 * the latest caller hears it.
 */
using BraroTo.Data;
using BraroTo.Message.Impl;
using System;
using System.Collections.Generic;

namespace BraroTo
{
    // Reads the server's PvP leaderboard: the global top, or the top of the player's badge, and the player's rank.
    public class QueryPvPLeaderboardBehaviour : RequestBehaviour<QueryPvPLeaderboardRequest, QueryPvPLeaderboardResponse>
    {
        private Action<List<PvPUserScore>, string> callback;

        public void RequestLeaderboard(bool global, PvPRankUser user, Action<List<PvPUserScore>, string> callback)
        {
            this.callback = callback;

            QueryPvPLeaderboardRequest req = new QueryPvPLeaderboardRequest();
            req.userId = user.userId;
            req.global = global;
            req.badge = user.badge;
            req.size = 50;
            PostRequest(req, timeout: 5);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
            if (callback != null)
            {
                callback(new List<PvPUserScore>(), string.Empty);
            }
        }
        public override void Process(QueryPvPLeaderboardResponse data)
        {
            if (callback != null)
            {
                if (data != null && data.status == 0 && data.records != null)
                {
                    callback(data.records, data.rank);
                }
                else
                {
                    // A non-zero status or missing records look to the caller exactly like an
                    // error: an empty list and an empty rank string. Callers therefore cannot tell
                    // a failure from an empty top.
                    callback(new List<PvPUserScore>(), string.Empty);
                }
            }
        }
    }
}
