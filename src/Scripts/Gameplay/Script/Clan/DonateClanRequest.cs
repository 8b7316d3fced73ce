/*
 * Request tagged DONATE_CLAN with userId, a gold amount and a timestamp; the response returns a
 * ClanInfo alongside status.
 */
namespace Clan
{
	public class DonateClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public int gold { get; set; }

		public long timestamp { get; set; }

		public DonateClanRequest()
			: base(ClanRequestType.DONATE_CLAN)
		{
		}
	}

	public class DonateClanResponse : ClanBaseResponse
	{
		public ClanInfo clan { get; set; }
	}
}
