/*
 * Request carrying only a userId, tagged READ_FULL_CLAN_INFO through the base constructor.
 */
using System;

namespace Clan
{
    public class ReadFullClanInfoRequest : ClanBaseRequest
    {
        public String userId { get; set; }

        public ReadFullClanInfoRequest() : base(ClanRequestType.READ_FULL_CLAN_INFO)
        {
        }
    }
}
