/*
 * Donates the given amount of gold to the clan. On status 0, GAMESTATE.clanInfo is replaced by the
 * clan returned in the response before the caller hears true, so the callback already sees the
 * updated clan. Other statuses give false and a message, and a null response gives false and
 * "Error".
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class DonateClan : ClanRequestBehaviour<DonateClanRequest, DonateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(int gold, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;

        DonateClanRequest request = new DonateClanRequest();
        request.userId = GAMESTATE.user_id;
        request.gold = gold;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result(false);
        resultString(error);
    }

    public override void Process(DonateClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                // The player's own gold is not changed here.
                GAMESTATE.clanInfo = data.clan;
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
