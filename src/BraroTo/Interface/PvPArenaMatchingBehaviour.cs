/*
 * Posts the player's id, win and loss counts and cp as a matching request. When status is 0 it
 * passes the returned idx to the optional callback; on any other status or on error it passes -1.
 */
using BraroTo.Message.Impl.PvPBalance;
using System;

namespace BraroTo
{
	public class PvPArenaMatchingBehaviour : RequestBehaviour<PvPArenaMatchingRequest, PvPArenaMatchingResponse>
	{
		private Action<int> callback;
		public void Request(string id, int win, int lose, int cp, Action<int> callback = null)
		{
			this.callback = callback;
			PvPArenaMatchingRequest req = new PvPArenaMatchingRequest();
			req.id = id;
			req.win = win;
			req.lose = lose;
			req.cp = cp;
			PostRequest(req, timeout: 5);
		}

		public override void OnError(string OnError)
		{
			if (callback != null)
			{
				callback(-1);
			}
		}
		public override void Process(PvPArenaMatchingResponse data)
		{
			if (callback != null)
			{
				if(data.status == 0)
				{
					callback(data.idx);
				}
				else{ 
			        callback(-1);
				}
			}
		}
	}
}
