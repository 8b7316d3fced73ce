/*
 * Fetches the join-clan requests for the current user and passes them back through three callbacks
 * that Request sets: the record list, a success flag and an error message. On an OK status the
 * list callback runs before result(true), so a caller reacting to success already has the records.
 * Other statuses are turned into text by DungRequestBehaviour's converter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Clan;
using DG.Tweening;

public class FetchJoinClan : ClanRequestBehaviour<FetchJoinClanRequest, FetchJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateReqJoinClan resultJoinCLanReqs;
    public void Request(Action<bool> result, Action<string> resultString, DelegateReqJoinClan resultJoinCLanReqs)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultJoinCLanReqs = resultJoinCLanReqs;

        FetchJoinClanRequest request = new FetchJoinClanRequest();
        // Always asks for the first page, with skip 0 and limit 50.
        request.skip = 0;
        request.limit = 50;
        request.userId = GAMESTATE.user_id;

        this.PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(FetchJoinClanResponse data)
    {
        if (data == null)
        {
            this.result(false);
            this.resultString("Error");
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            this.resultJoinCLanReqs(data.records);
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
    public delegate void DelegateReqJoinClan(List<JoinClanReq> joinClanReqs);
}
