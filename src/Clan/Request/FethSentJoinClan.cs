/*
 * Fetches the join requests the current user has sent, at most 10 starting from the beginning.
 * They come back through a list callback, with a success flag and a failure message through the
 * other two. On an OK status Process delivers the list before result(true); other ClanStt codes
 * are converted to text.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;
using DG.Tweening;

public class FethSentJoinClan : ClanRequestBehaviour<FetchSentJoinClanRequest, FetchSentJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateResultFethSentJoinClan resultFethSentJoinClan;
    public void Request(Action<bool> result, Action<string> resultString, DelegateResultFethSentJoinClan resultFethSentJoinClan)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultFethSentJoinClan = resultFethSentJoinClan;

        FetchSentJoinClanRequest request = new FetchSentJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.skip = 0;
        request.limit = 10;
        this.PostRequest(request, 10);
    }
    public override void OnError(string error)
    {
        // Unlike the other clan requests here, the callbacks run before base.OnError, so the
        // caller sees the failure first.
        this.result(false);
        this.resultString(error);
        base.OnError(error);
    }
    public override void Process(FetchSentJoinClanResponse data)
    {
        if (data == null)
        {
            this.result(false);
            // A null reply reports the fixed text "Error".
            this.resultString("Error");
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            this.resultFethSentJoinClan(data.records);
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
    public delegate void DelegateResultFethSentJoinClan(List<JoinClanReq> clanInfo);
}
