/*
 * Request carrying only a userId, tagged READ_CLAN_INFO through the base constructor.
 */
using System;

namespace Clan
{
    public class ReadClanInfoRequest : ClanBaseRequest
    {
        public String userId { get; set; }

        public ReadClanInfoRequest() : base(ClanRequestType.READ_CLAN_INFO)
        {
        }
    }
}
