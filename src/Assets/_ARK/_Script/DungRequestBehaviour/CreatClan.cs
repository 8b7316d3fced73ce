/*
 * Creates a clan from the given ClanInfo. Only after the server returns status 0 does it charge
 * 50000 gold and the crystal cost locally. Failing statuses, null responses and errors give false
 * with a message and charge nothing.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CreatClan : ClanRequestBehaviour<CreateClanRequest, CreateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private int crystalCreat = 5;

    public void Request(ClanInfo clan, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        CreateClanRequest request = new CreateClanRequest();
        // The cost is reset on every call so an earlier VIP request does not carry over: a plain
        // avatar costs 5 crystals, and avatarVip equal to 1 costs 15.
        crystalCreat = 5;
        if(clan.avatarVip == 1)
        {
            crystalCreat = crystalCreat + 10;
        }
        request.clan = clan;
        request.userId = GAMESTATE.user_id;
        request.name = GAMESTATE.name;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result(false);
        resultString(error);
    }

    public override void Process(CreateClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                // The callback runs before the gold and crystals are deducted.
                result(true);
                Singleton<GoldInapp>.Instance.UpdateGold(-50000, SpendGold.CreateClan);
                Singleton<GoldInapp>.Instance.UpdateCrystal(-crystalCreat, SpendCrystal.CreateClan);
            }
            else
            {
                string s = Singleton<DungRequestBehaviour>.Instance.ConverClanSttToString((ClanStt)data.status);
                result(false);
                resultString(s);
            }
        }
        else
        {
            result(false);
            resultString("Error");
        }
    }

}
