/*
 * Asks whether the player may donate to the clan now. On status 0 the remaining count is stored in
 * GAMESTATE.remainDonateClan, and the callback gets true unless that count is 0. Status 106 sets
 * GAMESTATE.inFirst27Day and gives false without a message. Other statuses and a null response
 * give false plus a message.
 */
using System;
using UnityEngine;
using Clan;
using Newtonsoft.Json;

public class CheckDonateClan : ClanRequestBehaviour<CheckDonateClanRequest, CheckDonateClanResponse>
{
    private Action<bool> result;
    private Action<string> resultString;

    public void Request(Action<bool> result, Action<string> resultString)
    {
        this.result = result;
        this.resultString = resultString;

        CheckDonateClanRequest request = new CheckDonateClanRequest();
        request.userId = GAMESTATE.user_id;
        PostRequest(request, 10);
    }

    public override void OnError(string error)
    {
        base.OnError(error);
        result(false);
        resultString(error);
    }

    public override void Process(CheckDonateClanResponse data)
    {
        if (data != null)
        {
            if (data.status == 0)
            {
                Debug.Log(data.remain);
                Debug.Log(data.tillNext);
                GAMESTATE.remainDonateClan = data.remain;
                // Only exactly 0 counts as none left: remain 0 gives false, remain 2 gives true,
                // and a negative value would also give true.
                if (data.remain == 0)
                {
                    result(false);
                }
                else
                {
                    result(true);
                }
            }
            else if (data.status == 106)
            {
                GAMESTATE.inFirst27Day = true;
                result(false);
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
