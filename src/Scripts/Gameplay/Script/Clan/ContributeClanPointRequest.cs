/*
 * Request tagged CONTRIBUTE_CLAN_POINT with userId, a ClanPointSupply value, a point amount and a
 * timestamp; the response carries only status.
 */
namespace Clan
{
	public class ContributeClanPointRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public ClanPointSupply supply { get; set; }

		public int point { get; set; }

		public long timestamp { get; set; }

		public ContributeClanPointRequest()
			: base(ClanRequestType.CONTRIBUTE_CLAN_POINT)
		{
		}
	}

	public class ContributeClanPointResponse : ClanBaseResponse
	{
	}
}
