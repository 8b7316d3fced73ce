/*
 * Response carrying a list of ChannelMsg records.
 */
using System.Collections.Generic;

namespace Clan
{
    public class LoadChannelHistoryResponse : ClanBaseResponse
    {      
        public List<ChannelMsg> records { get; set; }
    }
}
