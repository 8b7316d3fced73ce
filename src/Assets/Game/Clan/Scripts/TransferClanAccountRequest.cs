/*
 * Request carrying fromId, toId and toName, tagged TRANSFER_CLAN_ACCOUNT through the base
 * constructor.
 */
using System;

namespace Clan
{
    public class TransferClanAccountRequest : ClanBaseRequest
    {
        public String fromId { get; set; }
        public String toId { get; set; }
        public String toName { get; set; }

        public TransferClanAccountRequest() : base(ClanRequestType.TRANSFER_CLAN_ACCOUNT)
        {
        }
    }
}
