/*
 * Sends the clan leader's accept or reject decision for one join request and reports back through
 * two callbacks. Status 0 gives true. Any other status gives false plus a readable message from
 * ConverClanSttToString, and a null response gives false with "Error".
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class ApproveJoinClan : ClanRequestBehaviour<ApproveJoinClanRequest, ApproveJoinClanResponse>
{
    /// <summary>
    /// The callbacks live in fields, so a new Request made before the previous reply arrives
    /// replaces them.
    /// </summary>
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(string reqID, bool decide, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;

        ApproveJoinClanRequest request = new ApproveJoinClanRequest();
        request.reqId = reqID;
        request.userId = GAMESTATE.user_id;
        request.accept = decide;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        // Transport errors only report false; the string callback is not called here.
        result(false);
        base.OnError(error);
    }

    public override void Process(ApproveJoinClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                result(true);
            }
            else
            {
                string s = Singleton<DungRequestBehaviour>.Instance.ConverClanSttToString((ClanStt)data.status);
                result(false);
                resultString(s);
            }
        }
        else
        {
            result(false);
            resultString("Error");
        }
    }
}
