/*
 * Stores one PvP history record on the server and reports 0 or -1 through an optional callback.
 */
using BraroTo.Data;
using BraroTo.Message;
using System;

namespace BraroTo
{
    public class StorePvPHistoryBehaviour : RequestBehaviour<StorePvPHistoryRequest, StorePvPHistoryResponse>
    {
        private Action<int> callback;
        public void Request(PvPHistory record, Action<int> callback = null)
        {
            this.callback = callback;

            StorePvPHistoryRequest req = new StorePvPHistoryRequest();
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
        public override void Process(StorePvPHistoryResponse data)
        {
            if (callback != null)
            {
                // A null response or a non-zero status both count as failure and give -1, the same
                // code an error gives.
                if (data != null && data.status == 0)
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
