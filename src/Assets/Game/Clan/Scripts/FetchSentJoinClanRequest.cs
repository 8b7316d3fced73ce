/*
 * Request carrying a userId with skip/limit paging, passing FETCH_SENT_JOIN_CLAN to the base
 * constructor.
 */
using System;

namespace Clan
{
    public class FetchSentJoinClanRequest : ClanBaseRequest
    {
        public String userId { get; set; }
        public int skip { get; set; }
        public int limit { get; set; }

        public FetchSentJoinClanRequest() : base(ClanRequestType.FETCH_SENT_JOIN_CLAN)
        {
        }
    }
}
