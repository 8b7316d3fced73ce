/*
 * Request tagged CHECK_CONTRIBUTE_CLAN_POINT with userId and timestamp. Unlike the donate check,
 * its response returns remain as an int array, together with tillNext.
 */
namespace Clan
{
	public class CheckContributeClanPointRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public long timestamp { get; set; }

		public CheckContributeClanPointRequest()
			: base(ClanRequestType.CHECK_CONTRIBUTE_CLAN_POINT)
		{
		}
	}

	public class CheckContributeClanPointResponse : ClanBaseResponse
	{
		public int[] remain { get; set; }

		public long tillNext { get; set; }
	}
}
