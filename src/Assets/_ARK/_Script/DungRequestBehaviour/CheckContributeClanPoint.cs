/*
 * Asks the server how much clan point contribution remains for the player. On status 0 the bool
 * callback gets true, and then the int array remain goes to the second callback. On any failure
 * only false is sent and the array callback is not called.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CheckContributeClanPoint : ClanRequestBehaviour<CheckContributeClanPointRequest, CheckContributeClanPointResponse>
{
    private Action<bool> result;
    private Action<int[]> resultRemain;

    public void Request(Action<bool> result, Action<int[]> resultRemain)
    {
        this.result = result;
        this.resultRemain = resultRemain;
        CheckContributeClanPointRequest request = new CheckContributeClanPointRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        // Base error handling runs before the caller hears false.
        base.OnError(error);
        result(false);
    }
     
    public override void Process(CheckContributeClanPointResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                result(true);
                resultRemain(data.remain);
            }
            else
            {
                result(false);
                try
                {
                    string s = ((ClanStt)data.status).ToString();
                    Debug.Log(s);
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
