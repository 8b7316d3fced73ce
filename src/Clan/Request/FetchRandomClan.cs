/*
 * Asks the clan service for 10 clans, sending the given gold and level with the user's id. The
 * clans come back through the list callback, while a success flag and, on failure, a message go
 * through the other two. Request stores all three callbacks, which Process and OnError then use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FetchRandomClan : Clan.ClanRequestBehaviour<Clan.FetchRandomClanRequest, Clan.FetchRandomClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateResultClan resultClan;
    public void Request(int gold,int level,Action<bool> result, Action<string> resultString,DelegateResultClan resultClan)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultClan = resultClan;
        Clan.FetchRandomClanRequest request = new Clan.FetchRandomClanRequest();
        request.gold = gold;
        request.userId = GAMESTATE.user_id;
        request.level = level;
        request.size = 10;
        this.PostRequest(request, 10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(Clan.FetchRandomClanResponse data)
    {    
        if (data == null)
        {
            this.result(false);
            this.resultString("Error");
        }
        else if(data.status == (int)ClanStt.ACTION_OK)
        {
            // The list is delivered before result(true), so success handlers can rely on it.
            this.resultClan(data.clans);
            this.result(true);
        }
        else
        {
            ClanStt clantt = (ClanStt)data.status;
            // Non-OK codes are cast to ClanStt and turned into text by DungRequestBehaviour.
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);          
            this.resultString(error);
        }
    }
    public delegate void DelegateResultClan(List<Clan.ClanInfo> clanInfo);
}
