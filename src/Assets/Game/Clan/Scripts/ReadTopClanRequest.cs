/*
 * Request carrying a clanId, tagged READ_TOP_CLAN through the base constructor.
 */
using System;

namespace Clan
{
    public class ReadTopClanRequest : ClanBaseRequest
    {
        public Int32 clanId { get; set; }
        public ReadTopClanRequest() : base(ClanRequestType.READ_TOP_CLAN)
        {
        }
    }
}
