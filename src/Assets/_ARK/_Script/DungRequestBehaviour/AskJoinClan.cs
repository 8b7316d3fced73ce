/*
 * Asks to join a clan, sending the player's id, name and ItemManager.combatPower. On status 0 the
 * caller is told true, and then the join fee passed to Request is subtracted from the player's
 * gold. Other statuses give false and a message, and a null response gives false and "Error".
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class AskJoinClan : ClanRequestBehaviour<AskJoinClanRequest, AskJoinClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    /// <summary>
    /// Kept from Request so Process can charge the same fee; nothing is charged on failure.
    /// </summary>
    private int feeJoin;

    public void Request(int feeJoin, int clanID, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        AskJoinClanRequest request = new AskJoinClanRequest();
        request.userId = GAMESTATE.user_id;
        request.clanId = clanID;
        request.cp = ItemManager.combatPower; 
        request.name = GAMESTATE.name;
        this.feeJoin = feeJoin;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        // The error text reaches the string callback before the false result.
        resultString(error);
        result(false);
        base.OnError(error);
    }

    public override void Process(AskJoinClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                result(true);
                Singleton<GoldInapp>.Instance.UpdateGold(-feeJoin, SpendGold.JoinClan);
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
