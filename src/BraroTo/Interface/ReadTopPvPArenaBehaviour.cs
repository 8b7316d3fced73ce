/*
 * Requests the top 40 arena records for a user and hands the records and the user's rank string to
 * an optional callback. On error or a non-zero status it passes null for both, so callers must
 * check for null.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.PvPBalance;
using System;
using System.Collections.Generic;


namespace BraroTo
{
	public class ReadTopPvPArenaBehaviour : RequestBehaviour<ReadTopPvPArenaRequest, ReadTopPvPArenaResponse>
	{
		private Action<List<PvPArenaRecord>, string> callback;
		public void Request(string userId, Action<List<PvPArenaRecord>, string> callback = null)
		{
			this.callback = callback;

			ReadTopPvPArenaRequest req = new ReadTopPvPArenaRequest();
			req.userId = userId;
			req.size = 40;
			PostRequest(req, timeout: 5);
		}
		public override void OnError(string OnError)
		{
			base.OnError(OnError);
			if (callback != null)
			{
				callback(null, null);
			}
		}
		public override void Process(ReadTopPvPArenaResponse data)
		{
			if (callback != null)
			{
				if (data.status == 0)
				{
					callback(data.records, data.rank);
				}
				else
				{
					callback(null, null);
				}
			}
		}
	}
}
