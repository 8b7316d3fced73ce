/*
 * Hands clan leadership from the current user to the member whose id is passed in, and reports a
 * success flag and, on failure, a message. Request stores both callbacks and OnError and Process
 * use them, so Request must come first.
 */
using System;
using Clan;
using UnityEngine;

public class RelinquishLeader : ClanRequestBehaviour<RelinquishLeaderRequest, RelinquishLeaderResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public void Request(string idUserCommission,Action<bool> result,Action<string> resultString)
    {
        this.result=result;
        this.resultString=resultString;
        RelinquishLeaderRequest request=new RelinquishLeaderRequest();
        request.userId=GAMESTATE.user_id;
        // The passed id becomes the successor; the sender is always GAMESTATE.user_id.
        request.successorUserId=idUserCommission;
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(RelinquishLeaderResponse data)
    {
        if(data==null)
        {
            this.result(false);
            // A missing response reports the fixed text "Error".
            this.resultString("Error");
        }
        else if(data.status == (int)ClanStt.ACTION_OK)
        {
            this.result(true);
        }
        else
        {
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);
            this.resultString(error);
        }
    }
}
