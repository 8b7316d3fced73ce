/*
 * Sends the player's tournament score for a date and start, with a size of 10 and the league taken
 * from ItemManager.activeTourCP. It passes the returned detail to the required callback. Errors go
 * only to the base handler, so the callback is not run on failure.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.Tournament;
using System;

namespace BraroTo
{
    public class UpdateTopTournamentBehaviour : RequestBehaviour<UpdateTopTournamentRequest, UpdateTopTournamentResponse>
    {
        private Action<TournamentDetail> callback;

        public void UpdateTournament(string date, string start, TournamentUserScore score
            , Action<TournamentDetail> callback)
        {
            this.callback = callback;

            UpdateTopTournamentRequest req = new UpdateTopTournamentRequest();
            req.date = date;
            req.start = start;
            req.size = 10;
            req.score = score;
            req.league = (int)ItemManager.activeTourCP;

            PostRequest(req);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
        }
        public override void Process(UpdateTopTournamentResponse data)
        {
            callback(data.detail);
        }
    }
}
