/*
 * Reads the full clan record for any given user id and passes the whole response to the callback
 * only when status is 0 and both clan and members are present. Every other reply, and any
 * transport error, ends without a callback.
 */
using UnityEngine;

public class ReadFullClanInfor : Clan.ClanRequestBehaviour<Clan.ReadFullClanInfoRequest, Clan.ReadFullClanInfoResponse>
{
    private DelegateReadFullClan result;
    public void Request(string userId, DelegateReadFullClan result)
    {
        this.result = result;
        Clan.ReadFullClanInfoRequest request = new Clan.ReadFullClanInfoRequest();
        request.userId = userId;
        this.PostRequest(request, 10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
    }
    public override void Process(Clan.ReadFullClanInfoResponse data)
    {
        if (data != null && data.status == 0 && data.clan != null && data.members != null)
        {
            result(data);
        }

    }
    public delegate void DelegateReadFullClan(Clan.ReadFullClanInfoResponse data);
}
