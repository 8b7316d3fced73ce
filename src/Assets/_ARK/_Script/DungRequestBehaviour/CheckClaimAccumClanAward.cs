/*
 * Checks the player's accumulated clan award and passes the server's claimed value to an int
 * callback on status 0. Any other status, a null response or a transport error passes -1 instead,
 * so -1 marks every failure path.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CheckClaimAccumClanAward : ClanRequestBehaviour<CheckClaimAccumClanAwardRequest, CheckClaimAccumClanAwardResponse>
{
    private Action<bool> result;
    /// <summary>
    /// Holds the int callback given to Request; every response path reports through it.
    /// </summary>
    private Action<int> resultString;

    public void Request(Action<int> resultInt)
    {
        this.result = result;
        this.resultString = resultInt; 

        CheckClaimAccumClanAwardRequest request = new CheckClaimAccumClanAwardRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        resultString(-1); 
        base.OnError(error);
    }

    public override void Process(CheckClaimAccumClanAwardResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                resultString(data.claimed);

            }
            else
            {
                resultString(-1);
                try
                {
                    // Non-zero statuses are logged by their ClanStt name.
                    string s = ((ClanStt)data.status).ToString();
                    Debug.Log(s);
                }
                catch (Exception e) { }
            }
        }
        else
        {
            resultString(-1);
        }
    }

}
