/*
 * Request carrying a userId and a successorUserId, tagged RELINQUISH_LEADER through the base
 * constructor.
 */
using System;

namespace Clan
{
    public class RelinquishLeaderRequest : ClanBaseRequest
    {
        public String userId { get; set; }
        public String successorUserId { get; set; }

        public RelinquishLeaderRequest() : base(ClanRequestType.RELINQUISH_LEADER)
        {
        }
    }
}
