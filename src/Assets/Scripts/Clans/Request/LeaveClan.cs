/*
 * Tells the clan service that the current user (GAMESTATE.user_id) is leaving their clan, and
 * reports the outcome as a success flag and, on failure, a message string. Transport errors reach
 * the base handler first and then both callbacks.
 */
using System;
using Clan;

public class LeaveClan : ClanRequestBehaviour<LeaveClanRequest, LeaveClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result,Action<string> resultString)
    {
        this.result=result;
        this.resultString=resultString;
        LeaveClanRequest request=new LeaveClanRequest();
        request.userId=GAMESTATE.user_id;
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(LeaveClanResponse data)
    {
        if(data==null)
        {
            result(false);
            resultString("Error");
        }
        else if(data.status == (int)ClanStt.ACTION_OK)
        {
            result(true);
        }
        else
        {
            // Non-OK status codes are mapped to text through DungRequestBehaviour before false is
            // reported.
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);
            this.resultString(error);
        }
    }
}
