/*
 * Request and response pair for reading tournament settings. The request's constructor fixes its
 * type to READ_TOURNAMENT_CONFIG and it carries date, league and version; the response returns
 * rank rewards, the config and a league.
 */
using BraroTo.Data;
using GameDevWare.Serialization;
using System.Collections.Generic;

namespace BraroTo.Message.Impl.Tournament
{
    public class ReadTournamentConfigRequest : BaseRequest
    {
        public ReadTournamentConfigRequest() : base(AbiRequestType.READ_TOURNAMENT_CONFIG) { }

        public string date { get; set; }
        public int league { get; set; }

        public int version { get; set; }

    }


    public class ReadTournamentConfigResponse : BaseResponse
    {
        public ReadTournamentConfigResponse() { }

        public List<TournamentReward> rankRewards { get; set; }

        public TournamentConfig config { get; set; }

        public int league { get; set; }
    }
}
