/*
 * Deletes the player's clan on the server and reports through a bool and a string callback. Status
 * 0 gives true, and any other status gives false plus the ConverClanSttToString message. A null
 * response gives false and "Error", and a transport error runs base handling, then false and the
 * error text. No local clan state is changed here.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class DeleteClan : ClanRequestBehaviour<DeleteClanRequest, DeleteClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        DeleteClanRequest request = new DeleteClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result(false);
        resultString(error);
    }

    public override void Process(DeleteClanResponse data)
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
