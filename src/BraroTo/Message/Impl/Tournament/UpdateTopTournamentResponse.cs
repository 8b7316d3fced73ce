/*
 * Reply carrying the tournament detail; ReadTournamentDetailResponse reuses it through
 * inheritance.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.Tournament
{
    public class UpdateTopTournamentResponse: BaseResponse
    {
        public UpdateTopTournamentResponse() { }

        public TournamentDetail detail { get; set; }
    }
}
