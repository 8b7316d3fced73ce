/*
 * Request of type QUERY_PVP_LEADERBOARD carrying a user id, a global flag, a PvPBadge and a size.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class QueryPvPLeaderboardRequest : BaseRequest
    {
        public string userId { get; set; }

        public bool global { get; set; }

        public PvPBadge badge { get; set; }

        public int size { get; set; }

        public QueryPvPLeaderboardRequest() : base(AbiRequestType.QUERY_PVP_LEADERBOARD)
        {
        }
    }
}
