/*
 * Request tagged CREATE_CLAN carrying userId, name, a full ClanInfo and initFee; the response
 * carries only status.
 */
namespace Clan
{
	public class CreateClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public string name { get; set; }

		public ClanInfo clan { get; set; }

		public int initFee { get; set; }

		public CreateClanRequest()
			: base(ClanRequestType.CREATE_CLAN)
		{
		}
	}

	public class CreateClanResponse : ClanBaseResponse
	{
	}
}
