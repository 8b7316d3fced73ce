/*
 * Extends SearchClanResponse and its clans list with a rank string.
 */
namespace Clan
{
    public class ReadTopClanResponse : SearchClanResponse
    {
        public string rank { get; set; }
    }
}
