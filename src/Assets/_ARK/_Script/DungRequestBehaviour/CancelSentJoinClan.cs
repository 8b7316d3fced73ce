/*
 * Cancels a join request the player sent, identified by reqId, and reports true only for status 0.
 * Other statuses, a null response and transport errors give false.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CancelSentJoinClan : ClanRequestBehaviour<CancelSentJoinClanRequest, CancelSentJoinClanResponse>
{
    /// <summary>
    /// Holds one caller's callback; a repeated Request before the reply replaces it, and the reply
    /// then goes to the newer callback.
    /// </summary>
    private Action<bool> result;

    public void Request(String reqId,Action<bool> result)
    {
        this.result = result;

        CancelSentJoinClanRequest request = new CancelSentJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.reqId = reqId;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        result(false);
        base.OnError(error);
    }

    public override void Process(CancelSentJoinClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                result(true);
            }
            else
            {
                result(false);
                try
                {
                    string s = ((ClanStt)data.status).ToString();

                }
                catch (Exception e) { }
            }
        }
        else
        {
            result(false);
        }
    }

}
