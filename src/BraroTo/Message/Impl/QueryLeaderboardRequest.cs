/*
 * Request of type QUERY_LEADERBOARD. The leaderboard behaviours send global as true or false with
 * an idCountry and a size of 50.
 */
namespace BraroTo.Message.Impl
{
    public class QueryLeaderboardRequest : BaseRequest
    {
        public string id { get; set; }

        public bool global { get; set; }

        public string idCountry { get; set; }

        public int size { get; set; }

        public QueryLeaderboardRequest() : base(AbiRequestType.QUERY_LEADERBOARD)
        {
        }
    }
}
