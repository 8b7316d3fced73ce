/*
 * Reads the current user's clan membership and caches it. The member, clan, leader id and name,
 * clan rank and expand cost go into GAMESTATE, and the clan's name, display id and avatars go into
 * PlayerPrefs. The outcome is reported as a success flag plus a message on failure. Status 101
 * also counts as success but leaves every cached value untouched.
 */
using System;
using UnityEngine;

public class ReadClanInfor : Clan.ClanRequestBehaviour<Clan.ReadClanInfoRequest, Clan.ReadClanInfoResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    public void Request(Action<bool> result,Action<string> resultString)
    {
        this.result=result;
        this.resultString=resultString;
        Clan.ReadClanInfoRequest request = new Clan.ReadClanInfoRequest();
        request.userId = GAMESTATE.user_id;
        this.PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        this.result(false);
        this.resultString(error);
    }
    public override void Process(Clan.ReadClanInfoResponse data)
    {
        if (data == null)
        {
            this.result(false);
            this.resultString("Error");
        }
        else if (data.status == (int)ClanStt.ACTION_OK)
        {
            GAMESTATE.memberInfo = data.member;
            GAMESTATE.clanInfo = data.clan;
            GAMESTATE.idLeader = data.leaderUserId;
            GAMESTATE.nameLeader = data.leaderName;
            GAMESTATE.rankClan = data.clanRank;
            GAMESTATE.expandCost = data.expandCost;
            if (data != null)
            {
                // PlayerPrefs are written only when a clan is returned, so values from an earlier
                // clan stay when none is.
                if (data.clan != null)
                {
                    PlayerPrefs.SetString("ClanName", data.clan.name);
                    PlayerPrefs.SetString("clanId", ConvertClanId(data.clan.clanId));
                    PlayerPrefs.SetInt("ClanAvatar", data.clan.avatar);
                    PlayerPrefs.SetInt("ClanAvatarVip", data.clan.avatarVip);
                }
            }
            this.result(true);
        }
        else if(data.status == 101)
        {
            this.result(true);
        }
        else
        {
            this.result(false);
            ClanStt clantt = (ClanStt)data.status;
            string error = DungRequestBehaviour.Instance.ConverClanSttToString(clantt);
            this.result(false);
            this.resultString(error);
        }
    }
    /// <summary>
    /// Pads the id on the right with "X" up to 10 characters, so 12345 becomes "12345XXXXX". Ids of
    /// 10 or more digits come back unchanged because the loop count is zero or negative.
    /// </summary>
    public string ConvertClanId(int clanId)
    {
        string clanIdStr = clanId.ToString();
        int SizeFirst = 10 - clanIdStr.Length;
        string clanIdDisplay = clanIdStr;
        for (int i = 0; i < SizeFirst; i++)
        {
            clanIdDisplay += "X";
        }
        return clanIdDisplay;
    }
}
