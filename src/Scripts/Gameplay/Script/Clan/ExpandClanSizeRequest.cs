/*
 * Request tagged EXPAND_CLAN_SIZE carrying only userId; the response carries only status.
 */
namespace Clan
{
	public class ExpandClanSizeRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public ExpandClanSizeRequest()
			: base(ClanRequestType.EXPAND_CLAN_SIZE)
		{
		}
	}

	public class ExpandClanSizeResponse : ClanBaseResponse
	{
	}
}
