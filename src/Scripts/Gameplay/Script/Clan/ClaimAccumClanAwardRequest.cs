/*
 * Request tagged CLAIM_ACCUM_CLAN_AWARD sending userId, timestamp and userPoint; the response
 * carries only status.
 */
namespace Clan
{
	public class ClaimAccumClanAwardRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public long timestamp { get; set; }

		public int userPoint { get; set; }

		public ClaimAccumClanAwardRequest()
			: base(ClanRequestType.CLAIM_ACCUM_CLAN_AWARD)
		{
		}
	}

	public class ClaimAccumClanAwardResponse : ClanBaseResponse
	{
	}
}
