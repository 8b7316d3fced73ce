/*
 * Claims the accumulated clan award, sending the member's current point total from
 * GAMESTATE.memberInfo. Success only reports true; no local gold or state is updated here. Failing
 * statuses give false and a readable message, a null response gives false and "Error", and a
 * transport error passes the error text and then false.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class ClaimAccumClanAward : ClanRequestBehaviour<ClaimAccumClanAwardRequest, ClaimAccumClanAwardResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ClaimAccumClanAwardRequest request = new ClaimAccumClanAwardRequest();
        request.userId = GAMESTATE.user_id;
        request.userPoint = GAMESTATE.memberInfo.point;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        resultString(error);
        result(false);
        base.OnError(error);
    }

    public override void Process(ClaimAccumClanAwardResponse data)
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
