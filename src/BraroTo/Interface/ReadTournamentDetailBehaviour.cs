/*
 * ReadDetail keeps the callback and asks for the top 10 of the given date, start and league. Only
 * a status-0 answer reaches the callback, and its detail may still be null. Errors call nothing
 * here.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.Tournament;
using System;

namespace BraroTo
{
    // Reads one tournament's table of a league: its top and the player's own row.
    public class ReadTournamentDetailBehaviour : RequestBehaviour<ReadTournamentDetailRequest, ReadTournamentDetailResponse>
    {
        private Action<TournamentDetail> callback;

        public void ReadDetail(string date, string start, int league, Action<TournamentDetail> callback)
        {
            this.callback = callback;

            ReadTournamentDetailRequest req = new ReadTournamentDetailRequest();
            req.date = date;
            req.start = start;
            req.size = 10;
            req.league = league;
            PostRequest(req, timeout: 5);
        }
        public override void Process(ReadTournamentDetailResponse data)
        {
            if (callback != null && data != null && data.status == 0)
            {
                callback(data.detail);
            }
        }
    }
}
