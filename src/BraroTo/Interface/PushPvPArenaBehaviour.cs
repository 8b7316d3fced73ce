/*
 * Sends one arena record to the server and turns the reply into a code for an optional callback: 0
 * when status is 0, -1 for any other status or on error.
 */
using BraroTo.Data;
using BraroTo.Message.Impl.PvPBalance;
using System;

namespace BraroTo
{
	public class PushPvPArenaBehaviour : RequestBehaviour<PushPvPArenaRequest, PushPvPArenaResponse>
	{
		/// <summary>
		/// Holds only the latest callback, because each Request call overwrites it.
		/// </summary>
		private Action<int> callback;

		public void Request(PvPArenaRecord record, Action<int> callback = null)
		{
			this.callback = callback;

			PushPvPArenaRequest req = new PushPvPArenaRequest();
			req.record = record;
			PostRequest(req, timeout: 5);
		}
		public override void OnError(string OnError)
		{
			if (callback != null)
			{
				callback(-1);
			}
		}
		public override void Process(PushPvPArenaResponse data)
		{
			if (callback != null)
			{
				if (data.status == 0)
				{
					callback(0);
				}
				else
				{
					callback(-1);
				}
			}
		}
	}
}
