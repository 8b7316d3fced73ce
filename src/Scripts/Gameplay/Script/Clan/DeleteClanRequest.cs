/*
 * Request tagged DELETE_CLAN carrying only userId; the response carries only status.
 */
namespace Clan
{
	public class DeleteClanRequest : ClanBaseRequest
	{
		public string userId { get; set; }

		public DeleteClanRequest()
			: base(ClanRequestType.DELETE_CLAN)
		{
		}
	}

	public class DeleteClanResponse : ClanBaseResponse
	{
	}
}
