/*
 * Reads up to 20 reward-history records for the current user and returns them through the list
 * callback, with a success flag and, on failure, a message through the other two callbacks.
 * Request stores all three and must run before OnError or Process.
 */
using System;
using System.Collections.Generic;
using Clan;
using UnityEngine;

public class ReadHistoryTopMember : ClanRequestBehaviour<ReadHistoryTopMemberRequest, ReadHistoryTopMemberResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public MemberRewardHistoryDelegate resultList;
    
    public void Request(Action<bool> result,Action<string> resultString,MemberRewardHistoryDelegate resultList)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultList = resultList;
        ReadHistoryTopMemberRequest request = new ReadHistoryTopMemberRequest();
        request.userId = GAMESTATE.user_id;
        request.size = 20;
        this.PostRequest(request, 10);

    }

    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }

    public override void Process(ReadHistoryTopMemberResponse data)
    {
       
        if (data == null)
        {
            result(false);
            resultString("Error");
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            // The list arrives before result(true), so a success handler already has it.
            resultList(data.records);
            result(true);
        }
        else
        {
            // Non-OK statuses are named through DungRequestBehaviour's ClanStt converter; a null
            // reply gets the fixed text "Error".
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
                result(false);
                resultString(error);
        }
    }

    public delegate void MemberRewardHistoryDelegate(List<MemberRewardHistory> memberRewardHistories);
}
