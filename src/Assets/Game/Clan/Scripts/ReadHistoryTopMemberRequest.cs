/*
 * Request carrying a userId and a size, tagged READ_HISTORY_TOP_MEMBER through the base
 * constructor.
 */
using System;

namespace Clan
{
    public class ReadHistoryTopMemberRequest : ClanBaseRequest
    {
        public String userId { get; set; }
        public int size { get; set; }

        public ReadHistoryTopMemberRequest() : base(ClanRequestType.READ_HISTORY_TOP_MEMBER)
        {
        }
    }
}
