/*
 * Submits a player's tournament score together with the date, league, start and size that select
 * which ranking slice comes back.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.Tournament
{
    public class UpdateTopTournamentRequest : BaseRequest
    {
        public UpdateTopTournamentRequest() : base(AbiRequestType.UPDATE_TOP_TOURNAMENT) { }
        public TournamentUserScore score { get; set; }

        public string date { get; set; }

        public string start { get; set; }

        public int size { get; set; }

        public int league { get; set; }

    }
}
