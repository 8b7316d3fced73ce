/*
 * Response with UserScore records and a rank string, whose shape ReadTopEndlessResponse reuses.
 */
using BraroTo.Data;
using System.Collections.Generic;

namespace BraroTo.Message.Impl
{
    public class QueryLeaderboardResponse : BaseResponse
    {
        public List<UserScore> records { get; set; }

        public string rank { get; set; }
    }
}
