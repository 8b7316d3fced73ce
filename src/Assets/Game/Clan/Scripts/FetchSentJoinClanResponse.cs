/*
 * Response carrying a list of JoinClanReq records plus a total count.
 */
using System.Collections.Generic;

namespace Clan
{
    public class FetchSentJoinClanResponse : ClanBaseResponse
    {
        public List<JoinClanReq> records { get; set; }
        public int total { get; set; }
    }
}
