/*
 * Request tagged CONSUME_CLAN_GOLD with userId and a price; the response carries only status.
 */
namespace Clan
{
	public class ConsumeClanGoldRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public int price { get; set; }

		public ConsumeClanGoldRequest()
			: base(ClanRequestType.CONSUME_CLAN_GOLD)
		{
		}
	}

	public class ConsumeClanGoldResponse : ClanBaseResponse
	{
	}
}
