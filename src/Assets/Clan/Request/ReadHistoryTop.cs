/*
 * Asks the clan service for one clan's reward history and reports the outcome through two
 * callbacks that Request stores: a success flag and, on failure, a text message. Request must run
 * before OnError or Process, because both call those fields without checks.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;

public class ReadHistoryTopClan : ClanRequestBehaviour<ReadHistoryTopClanRequest, ReadHistoryTopClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(int clanID, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        ReadHistoryTopClanRequest request = new ReadHistoryTopClanRequest();
        request.clanId = clanID;
        // Page size is fixed at 20 records.
        request.size = 20;
        this.PostRequest(request, 10);

    }

    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }

    public override void Process(ReadHistoryTopClanResponse data)
    {

        if (data == null)
        {
            // A null response reports only false; resultString is not called on this path.
            result(false);
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            List<ClanRewardHistory> topMemberHistory = data.records;
            result(true);
        }
        else
        {
            result(false);
            try
            {
                // A non-OK code is reported by its ClanStt name, and a code with no matching name
                // prints as its digits; any exception message is passed on instead.
                string error = ((ClanStt)data.status).ToString();
                resultString(error);
            }
            catch (Exception e)
            {
                resultString(e.Message);
            }
        }
    }
}
