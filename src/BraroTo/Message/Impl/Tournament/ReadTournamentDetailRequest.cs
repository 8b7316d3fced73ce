/*
 * Request for one tournament's detail, selected by date, league, start and page size. The response
 * adds no fields and inherits the detail property of UpdateTopTournamentResponse.
 */
using BraroTo.Data;
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.Tournament
{
    public class ReadTournamentDetailRequest : BaseRequest
    {
        public ReadTournamentDetailRequest() : base(AbiRequestType.READ_TOURNAMENT_DETAIL) { }

        public string date { get; set; }

        public string start { get; set; }

        public int size { get; set; }

        public int league { get; set; }

    }

    public class ReadTournamentDetailResponse : UpdateTopTournamentResponse
    {
        public ReadTournamentDetailResponse() { }

    }
}
