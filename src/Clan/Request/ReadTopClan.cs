/*
 * Fetches the top clan list by sending an empty request. The clans come back through the list
 * callback, with a success flag and a failure message through the other two. Request sets all
 * three callbacks, which OnError and Process use.
 */
using System;
using System.Collections.Generic;
using Clan;

public class ReadTopClan : ClanRequestBehaviour<ReadTopClanRequest, ReadTopClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateResultClan resultClan;
    public void Request(Action<bool> result,Action<string> resultString,DelegateResultClan resultClan)
    {
        this.result=result;
        this.resultString=resultString;
        this.resultClan=resultClan;
        ReadTopClanRequest request=new ReadTopClanRequest();
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(ReadTopClanResponse data)
    {
        if(data==null)
        {
            result(false);
            resultString("Error");
        }
        else if(data.status==(int)ClanStt.ACTION_OK)
        {
            // Clans are delivered before result(true), so success handlers can read them.
            this.resultClan(data.clans);
            this.result(true);
        }
        else
        {
            // Other status codes become text through DungRequestBehaviour before false is
            // reported.
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);
            this.resultString(error);
        }
    }
    public delegate void DelegateResultClan(List<ClanInfo> clanInfo);
}
