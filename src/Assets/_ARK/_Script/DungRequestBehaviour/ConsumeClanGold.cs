/*
 * Spends the member's clan gold on the server. The price is kept from Request, and on status 0 it
 * is subtracted from GAMESTATE.memberInfo.gold before the caller is told true, so a callback that
 * reads the gold sees the new balance. Failing statuses give false and a message; a null response
 * gives false and "Error".
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Clan;

public class ConsumeClanGold : ClanRequestBehaviour<ConsumeClanGoldRequest, ConsumeClanGoldResponse>
{
    private Action<bool> result;
    private Action<string> resultString;
    private int comsumeMyClanGold;

    public void Request(int price, Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;
        comsumeMyClanGold = price;
        ConsumeClanGoldRequest request = new ConsumeClanGoldRequest();
        request.price = price;
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        // The error text reaches the caller before false.
        resultString(error);
        result(false);
    }

    public override void Process(ConsumeClanGoldResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                GAMESTATE.memberInfo.gold = GAMESTATE.memberInfo.gold - comsumeMyClanGold;
                result(true); 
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
