/*
 * Request carrying a clanName with skip/limit paging, tagged SEARCH_CLAN through the base
 * constructor.
 */
namespace Clan
{
    public class SearchClanRequest : ClanBaseRequest
    {
        public string clanName { get; set; }
        public int skip { get; set; }
        public int limit { get; set; }

        public SearchClanRequest() : base(ClanRequestType.SEARCH_CLAN)
        {
        }       
    }
}
