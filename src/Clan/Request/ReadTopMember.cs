/*
 * Fetches the top members of a clan and returns them through the list callback, with a success
 * flag and a failure message through the other two. The request carries the current user's id and
 * the clan id.
 */
using System;
using System.Collections.Generic;
using Clan;

public class ReadTopMember : ClanRequestBehaviour<ReadTopMemberRequest, ReadTopMemberResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public DelegateResultMember resultMemberInfor;
    /// <summary>
    /// idClan defaults to 0 when omitted, and that 0 is sent as it is.
    /// </summary>
    public void Request(Action<bool> result,Action<string> resultString,DelegateResultMember resultMemberInfor,int idClan=0)
    {
        this.result = result;
        this.resultString = resultString;
        this.resultMemberInfor = resultMemberInfor;
        ReadTopMemberRequest request = new ReadTopMemberRequest();
        request.userId = GAMESTATE.user_id;
        request.clanId = idClan;
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(ReadTopMemberResponse data)
    {
        if(data==null)
        {
            result(false);
            resultString("Error");
        }
        else if(data.status==(int)ClanStt.ACTION_OK)
        {
            string r = data.rank;                     
            // Members go to the caller before result(true).
            this.resultMemberInfor(data.members);
            this.result(true);
        }
        else
        {
            // Non-OK statuses are converted to text by DungRequestBehaviour; a null reply reports
            // "Error".
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
                result(false);
                resultString(error);
        }
    }
    public delegate void DelegateResultMember(List<MemberInfo> memberInfo);
}
