/*
 * Sends a clan account transfer from one id to a Facebook id and name, then only logs the name of
 * the returned status. Callers get no callback, and errors are dropped.
 */
using Clan;
using UnityEngine;

public class TranferAcount : ClanRequestBehaviour<TransferClanAccountRequest, TransferClanAccountResponse>
{
    public void Request(string notFacebookID,string facebookId,string facebookName)
    {
        TransferClanAccountRequest request=new TransferClanAccountRequest();
        request.fromId=notFacebookID;
        request.toId=facebookId;
        request.toName=facebookName;
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
    }
    public override void Process(TransferClanAccountResponse data)
    {
        Debug.Log("transfer Account " + ((ClanStt)data.status).ToString());
    }
}
