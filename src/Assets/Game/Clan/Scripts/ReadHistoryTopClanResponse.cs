/*
 * Response carrying a list of ClanRewardHistory records; its constructor is empty.
 */
using System.Collections.Generic;

namespace Clan
{
    public class ReadHistoryTopClanResponse : ClanBaseResponse
    {
        public ReadHistoryTopClanResponse()
        {
        }
        public List<ClanRewardHistory> records { get; set; }
    }
}
