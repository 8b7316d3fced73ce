/*
 * Asks whether the player can attend the clan and reduces the reply to an int code for the
 * callback.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CheckAttendClan : ClanRequestBehaviour<CheckAttendClanRequest, CheckAttendClanResponse>
{
    private Action<int> result; 

    public void Request(Action<int> result)
    {
        this.result = result;

        CheckAttendClanRequest request = new CheckAttendClanRequest();
        request.userId = GAMESTATE.user_id;

        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        result(0); 
        base.OnError(error);
    }

    public override void Process(CheckAttendClanResponse data)
    {
        if (data != null)
        {
            Debug.Log("StatusClan " + (ClanStt)data.status);
            // Status 0 with remain above 0 gives 1, and status 0 with remain 0 or less gives 0.
            // Status 106 gives 2, and every other status, a null response or an error gives 0. For
            // example, status 0 with remain 3 yields 1.
            if (data.status == 0)
            {
                if (data.remain <= 0)
                {
                    result(0);
                }
                else
                {
                    result(1);
                }
            }
            else if (data.status == 106)
            {
                result(2);
            }
            else
            {
                result(0); 
            }
        }
        else
        {
            result(0); 
        }
    }

}
