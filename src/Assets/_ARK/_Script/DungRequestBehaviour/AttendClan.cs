/*
 * Records clan attendance for the player, always sending a point of 0, and reports only true or
 * false. Status 0 gives true; a non-zero status, a null response or a transport error gives false.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class AttendClan : ClanRequestBehaviour<AttendClanRequest, AttendClanResponse>
{
    /// <summary>
    /// Only the latest Request's callback is kept, so an earlier caller waiting on a reply is
    /// replaced.
    /// </summary>
    private Action<bool> result;

    public void Request(Action<bool> result)
    {
        this.result = result;

        AttendClanRequest request = new AttendClanRequest();
        request.userId = GAMESTATE.user_id;
        request.point = 0;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        result(false);
        base.OnError(error);
    }

    public override void Process(AttendClanResponse data)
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
