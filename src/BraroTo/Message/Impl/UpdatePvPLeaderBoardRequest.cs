/*
 * PvP leaderboard submission holding one PvPUserScore, typed UPDATE_PVP_LEADERBOARD by its
 * constructor, plus a reply with only base fields.
 */
using GameDevWare.Serialization;
using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class UpdatePvPLeaderboardRequest: BaseRequest
    {
        public UpdatePvPLeaderboardRequest() : base(AbiRequestType.UPDATE_PVP_LEADERBOARD) { }
        public PvPUserScore score { get; set; }
    }

    public class UpdatePvPLeaderboardResponse: BaseResponse
    {
        public UpdatePvPLeaderboardResponse() { }
    }
}
