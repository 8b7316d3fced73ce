/*
 * Response with PvPUserScore records and the user's rank kept as a string.
 */
using BraroTo.Data;
using System.Collections.Generic;

namespace BraroTo.Message.Impl
{
    public class QueryPvPLeaderboardResponse : BaseResponse
    {
        public List<PvPUserScore> records { get; set; }
        public string rank { get; set; }
    }
}
