/*
 * Play stores the caller's callback and posts the entry request, and the callback then runs once
 * for the answer or the error. A single callback field is shared, so a second Play before the
 * first answer replaces it and the first caller is never told.
 */
using BraroTo.Message.Impl.Tournament;
using System;

namespace BraroTo
{
    // Tells the server the player enters today's tournament for its gold; the answer counts the players and the
    // reward pool.
    public class PlayTournamentBehaviour : RequestBehaviour<PlayTournamentRequest, PlayTournamentResponse>
    {
        private Action<PlayTournamentResponse> callback;

        public void Play(string date, string start, int gold, int league, Action<PlayTournamentResponse> callback)
        {
            this.callback = callback;

            PlayTournamentRequest req = new PlayTournamentRequest();
            req.date = date;
            req.start = start;
            req.gold = gold;
            req.league = league;
            PostRequest(req, timeout: 5);
        }
        public override void OnError(string error)
        {
            base.OnError(error);
            if (callback != null)
            {
                callback(null);
            }
        }
        public override void Process(PlayTournamentResponse data)
        {
            if (callback != null)
            {
                // Only a status-0 answer reaches the caller. A non-zero status, a missing answer
                // and an error from OnError all arrive as null.
                callback(data != null && data.status == 0 ? data : null);
            }
        }
    }
}
