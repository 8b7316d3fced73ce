/*
 * Searches clans by name, asking for the first 10 results, and returns them through a list
 * callback along with a success flag and a failure message. Request stores the three callbacks
 * that OnError and Process use later.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;

public class SearchClan : ClanRequestBehaviour<SearchClanRequest, SearchClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateResultClan resultClan;
    public void Request(string name, Action<bool> result, Action<string> resultString, DelegateResultClan resultClan)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultClan = resultClan;
        SearchClanRequest request = new SearchClanRequest();
        request.clanName = name;
        request.skip = 0;
        request.limit = 10;
        PostRequest(request, 10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(SearchClanResponse data)
    {
        if(data==null)
        {
            result(false);
            resultString("Error");
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            // Here result(true) fires before the list callback, the reverse of the other clan
            // fetches, so a success handler runs before the list arrives.
            this.result(true);
            Debug.Log("Conut list Req" + data.clans.Count);
            this.resultClan(data.clans);
        }
        else
        {
            // Failing statuses map to text through DungRequestBehaviour's ClanStt converter.
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);
            this.resultString(error);
        }      
    }
    public delegate void DelegateResultClan(List<ClanInfo> clanInfo);
}
