/*
 * Request carrying only a userId, tagged LEAVE_CLAN through the base constructor.
 */
using System;

namespace Clan
{
    public class LeaveClanRequest : ClanBaseRequest
    {
        public String userId { get; set; }

        public LeaveClanRequest() : base(ClanRequestType.LEAVE_CLAN)
        {
        }        
    }
}
