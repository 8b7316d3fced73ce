/*
 * Request of type QUERY_LEADERBOARD_FRIEND with the player's id and a list of ids in fId.
 */
using System.Collections.Generic;

namespace BraroTo.Message.Impl
{
    public class QueryLeaderboardFriendRequest : BaseRequest
    {
        public string id { get; set; }

        public List<string> fId { get; set; }

        public QueryLeaderboardFriendRequest() : base(AbiRequestType.QUERY_LEADERBOARD_FRIEND)
        {
        }
    }
}
