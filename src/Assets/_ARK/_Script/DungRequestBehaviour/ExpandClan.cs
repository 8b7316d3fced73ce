/*
 * Asks the server to raise the clan's member limit and reports through a bool and a string
 * callback. Status 0 gives true. Other statuses give false and then the readable message, and a
 * null response gives false and "Error". On a transport error the string callback gets the error
 * text before false and before base handling.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class ExpandClan : ClanRequestBehaviour<ExpandClanSizeRequest, ExpandClanSizeResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ExpandClanSizeRequest request = new ExpandClanSizeRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        resultString(error);
        result(false);
        base.OnError(error);
    }

    public override void Process(ExpandClanSizeResponse data)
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
