/*
 * Response with the list of arena records and the user's rank as a string.
 */
using BraroTo.Data;
using System.Collections.Generic;

namespace BraroTo.Message.Impl.PvPBalance
{
	public class ReadTopPvPArenaResponse : BaseResponse
	{
		public ReadTopPvPArenaResponse()
		{
		}

		public List<PvPArenaRecord> records { get; set; }
		public string rank { get; set; }
	}
}
