/*
 * Request naming one channel, tagged LOAD_CHANNEL_HISTORY through the base constructor.
 */
namespace Clan
{
    public class LoadChannelHistoryRequest : ClanBaseRequest
    {
        public string channelName { get; set; }

        public LoadChannelHistoryRequest() : base(ClanRequestType.LOAD_CHANNEL_HISTORY)
        {
        }
    }
}
