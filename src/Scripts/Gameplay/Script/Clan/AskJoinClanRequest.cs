/*
 * Request payload tagged ASK_JOIN_CLAN with userId, name, cp and the target clanId; the response
 * carries only status.
 */
namespace Clan
{
	public class AskJoinClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public string name { get; set; }

		public int cp { get; set; }

		public int clanId { get; set; }

		public AskJoinClanRequest()
			: base(ClanRequestType.ASK_JOIN_CLAN)
		{
		}
	}

	public class AskJoinClanResponse : ClanBaseResponse
	{
	}
}
