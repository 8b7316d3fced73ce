/*
 * ReadTop keeps the callback and asks for the top 10 together with the user's rank. The callback
 * runs only from Process and only for a status-0 answer.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.Tournament;
using System;
using System.Collections.Generic;

namespace BraroTo
{
    // Reads the all-tournaments top and the player's rank in it.
    public class ReadTopAllTournamentBehaviour : RequestBehaviour<ReadTopAllTournamentRequest, ReadTopAllTournamentResponse>
    {
        private Action<List<TournamentAllScore>, string> callback;

        public void ReadTop(string userId, Action<List<TournamentAllScore>, string> callback)
        {
            this.callback = callback;

            ReadTopAllTournamentRequest req = new ReadTopAllTournamentRequest();
            req.userId = userId;
            req.size = 10;
            PostRequest(req, timeout: 5);
        }
        public override void Process(ReadTopAllTournamentResponse data)
        {
            if (callback != null && data != null && data.status == 0)
            {
                // Null records become an empty list, so the caller can iterate without a check.
                // The rank string passes through as sent.
                callback(data.records ?? new List<TournamentAllScore>(), data.rank);
            }
        }
    }
}
