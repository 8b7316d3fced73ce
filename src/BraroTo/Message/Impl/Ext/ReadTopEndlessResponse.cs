/*
 * Reuses the leaderboard response shape, with a list of UserScore records and a rank string.
 */
using BraroTo.Data;
using BraroTo.Message.Impl;

namespace BraroTo.Message.Impl.Ext
{
    public class ReadTopEndlessResponse : QueryLeaderboardResponse
    {
        public ReadTopEndlessResponse()
        {

        }
    }
}
