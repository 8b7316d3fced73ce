/*
 * Request tagged EDIT_CLAN sending userId, name and a ClanInfo; the response carries only status.
 */
namespace Clan
{
	public class EditClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public string name { get; set; }

		public ClanInfo clan { get; set; }

		public EditClanRequest()
			: base(ClanRequestType.EDIT_CLAN)
		{
		}
	}

	public class EditClanResponse : ClanBaseResponse
	{
	}
}
