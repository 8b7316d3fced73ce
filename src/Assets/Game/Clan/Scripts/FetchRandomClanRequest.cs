/*
 * Request carrying userId, level, gold and size, passing FETCH_RANDOM_CLAN to the base
 * constructor.
 */
using System;

namespace Clan
{
    public class FetchRandomClanRequest : ClanBaseRequest
    {
        public String userId { get; set; }
        public int level { get; set; }
        public int gold { get; set; }
        public int size { get; set; }
        public FetchRandomClanRequest() : base(ClanRequestType.FETCH_RANDOM_CLAN)
        {
        }
    }
}
