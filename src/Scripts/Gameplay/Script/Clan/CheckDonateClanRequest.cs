/*
 * Request tagged CHECK_DONATE_CLAN with userId and timestamp; the response reports one remain
 * count and tillNext, and CheckAttendClanResponse reuses it.
 */
namespace Clan
{
	public class CheckDonateClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public long timestamp { get; set; }

		public CheckDonateClanRequest()
			: base(ClanRequestType.CHECK_DONATE_CLAN)
		{
		}
	}

	public class CheckDonateClanResponse : ClanBaseResponse
	{
		public int remain { get; set; }

		public long tillNext { get; set; }
	}
}
