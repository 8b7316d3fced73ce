/*
 * Request payload tagged CANCEL_SENT_JOIN_CLAN naming a userId and the reqId to cancel; the
 * response carries only status.
 */
namespace Clan
{
	public class CancelSentJoinClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public string reqId { get; set; }

		public CancelSentJoinClanRequest()
			: base(ClanRequestType.CANCEL_SENT_JOIN_CLAN)
		{
		}
	}

	public class CancelSentJoinClanResponse : ClanBaseResponse
	{
	}
}
