/*
 * Request payload tagged ATTEND_CLAN with userId, a point amount and a timestamp; the response
 * carries only status.
 */
namespace Clan
{
	public class AttendClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public int point { get; set; }

		public long timestamp { get; set; }

		public AttendClanRequest()
			: base(ClanRequestType.ATTEND_CLAN)
		{
		}
	}

	public class AttendClanResponse : ClanBaseResponse
	{
	}
}
