/*
 * Request tagged CHECK_ATTEND_CLAN with userId and timestamp; its response reuses
 * CheckDonateClanResponse, so it returns remain and tillNext.
 */
namespace Clan
{
	public class CheckAttendClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public long timestamp { get; set; }

		public CheckAttendClanRequest()
			: base(ClanRequestType.CHECK_ATTEND_CLAN)
		{
		}
	}

	public class CheckAttendClanResponse : CheckDonateClanResponse
	{
	}
}
