/*
 * Request tagged CHECK_CLAIM_ACCUM_CLAN_AWARD with userId and timestamp; the response adds an
 * integer claimed field beside status.
 */
namespace Clan
{
	public class CheckClaimAccumClanAwardRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public long timestamp { get; set; }

		public CheckClaimAccumClanAwardRequest()
			: base(ClanRequestType.CHECK_CLAIM_ACCUM_CLAN_AWARD)
		{
		}
	}

	public class CheckClaimAccumClanAwardResponse : ClanBaseResponse
	{
		public int claimed { get; set; }
	}
}
