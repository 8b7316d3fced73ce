/*
 * Response carrying a list of MemberRewardHistory records; its constructor is empty.
 */
using System.Collections.Generic;

namespace Clan
{
    public class ReadHistoryTopMemberResponse : ClanBaseResponse
    {
        public ReadHistoryTopMemberResponse()
        {
        }
        public List<MemberRewardHistory> records { get; set; }
    }
}
