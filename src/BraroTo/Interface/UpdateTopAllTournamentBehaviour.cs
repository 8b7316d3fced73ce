/*
 * Sends an all-tournament score and runs the required callback once any reply arrives, whatever
 * its status. On error only the base handler runs, and this class does not call the callback.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.Tournament;
using System;


namespace BraroTo
{
    public class UpdateTopAllTournamentBehaviour : RequestBehaviour<UpdateTopAllTournamentRequest, UpdateTopAllTournamentResponse>
    {
        private Action callback;
        public void UpdateScore(TournamentAllScore score, Action callback)
        {
            this.callback = callback;

            UpdateTopAllTournamentRequest req = new UpdateTopAllTournamentRequest();
            req.score = score;

            PostRequest(req);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
        }
        public override void Process(UpdateTopAllTournamentResponse data)
        {
            callback();
        }
    }
}
