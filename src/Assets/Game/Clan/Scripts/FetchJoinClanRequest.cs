/*
 * Request carrying a userId with skip/limit paging, passing FETCH_JOIN_CLAN to the base
 * constructor.
 */
using System;

namespace Clan
{
    public class FetchJoinClanRequest : ClanBaseRequest
    {
        public String userId { get; set; }
        public int skip { get; set; }
        public int limit { get; set; }

        public FetchJoinClanRequest() : base(ClanRequestType.FETCH_JOIN_CLAN)
        {
        }
    }
}
