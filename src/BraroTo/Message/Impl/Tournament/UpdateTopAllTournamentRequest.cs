/*
 * Submits one all-tournament score; the constructor sets the request type to
 * UPDATE_TOP_ALL_TOURNAMENT.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.Tournament
{
    public class UpdateTopAllTournamentRequest : BaseRequest
    {
        public UpdateTopAllTournamentRequest() : base(AbiRequestType.UPDATE_TOP_ALL_TOURNAMENT) { }
        public TournamentAllScore score { get; set; }
    }
}
