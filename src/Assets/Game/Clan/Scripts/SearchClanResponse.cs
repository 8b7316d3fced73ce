/*
 * Response carrying a list of ClanInfo entries; FetchRandomClanResponse and ReadTopClanResponse
 * derive from it.
 */
using System.Collections.Generic;

namespace Clan
{
    public class SearchClanResponse : ClanBaseResponse
    {
        public List<ClanInfo> clans { get; set; }        
    }
}
