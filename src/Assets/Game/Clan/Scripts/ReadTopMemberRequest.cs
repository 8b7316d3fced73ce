/*
 * Request carrying a userId and a clanId, tagged READ_TOP_MEMBER through the base constructor.
 */
using System;

namespace Clan
{
    public class ReadTopMemberRequest : ClanBaseRequest
    {
        public ReadTopMemberRequest() : base(ClanRequestType.READ_TOP_MEMBER)
        {
        }
        public String userId { get; set; }
        public int clanId { get; set; }
    }
}
