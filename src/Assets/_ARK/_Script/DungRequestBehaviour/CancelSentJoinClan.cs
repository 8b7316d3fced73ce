/*
 * Sends a cancel for one sent clan join request and reports the outcome through the caller's
 * callback. Callbacks wait in a FIFO queue, which assumes replies come back in send order. Each
 * error or response dequeues exactly one callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CancelSentJoinClan : ClanRequestBehaviour<CancelSentJoinClanRequest, CancelSentJoinClanResponse>
{
    private Queue<Action<bool>> result = new Queue<Action<bool>>();

    public void Request(String reqId,Action<bool> result)
    {
        this.result.Enqueue(result);

        CancelSentJoinClanRequest request = new CancelSentJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.reqId = reqId;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        // The callback is dequeued before the base handler runs, so the queue stays aligned with
        // outstanding requests.
        result.Dequeue()(false);
        base.OnError(error);
    }

    public override void Process(CancelSentJoinClanResponse data)
    {
        // Only status 0 counts as success; a null response or any other status reports false.
        if (data != null)
        {
            if (data.status == 0)
            {
                result.Dequeue()(true);
            }
            else
            {
                result.Dequeue()(false);
                try
                {
                    string s = ((ClanStt)data.status).ToString();

                }
                catch (Exception e) { }
            }
        }
        else
        {
            result.Dequeue()(false);
        }
    }

}
