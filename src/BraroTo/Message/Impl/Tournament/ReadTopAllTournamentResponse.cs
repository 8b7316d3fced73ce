/*
 * Response body for the all-tournament top list: the score records and the player's rank as a
 * string.
 */
using System.Collections.Generic;
using GameDevWare.Serialization;
using BraroTo.Data;

namespace BraroTo.Message.Impl.Tournament
{
    public class ReadTopAllTournamentResponse : BaseResponse
    {
        public ReadTopAllTournamentResponse() { }

        public List<TournamentAllScore> records { get; set; }
        public string rank { get; set; }
    }
}
