/*
 * Request payload tagged APPROVE_JOIN_CLAN carrying userId, a join-request reqId and an accept
 * flag; the response carries only status.
 */
namespace Clan
{
	public class ApproveJoinClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public string reqId { get; set; }

		public bool accept { get; set; }

		public ApproveJoinClanRequest()
			: base(ClanRequestType.APPROVE_JOIN_CLAN)
		{
		}
	}

	public class ApproveJoinClanResponse : ClanBaseResponse
	{
	}
}
