/*
 * Loads the current event's info, leaderboard records and the player's rank into GAMESTATE, then
 * starts TimeEvent's handling and reports success. Other event requests read
 * GAMESTATE.eventInfo.id, so this one needs to succeed before they run.
 */
using System;
using System.Collections.Generic;
using BraroTo.Data;
using BraroTo.Message;
using BraroTo.Message.Impl.Event;
using UnityEngine;

public class GetInforEvent : RequestBehaviour<GetEventInfoRequest, GetEventInfoResponse>
{
    private Action<bool> result;
    public void RequestEventInfoRequest(Action<bool> result)
    {
        this.result=result;
        GetEventInfoRequest request =new GetEventInfoRequest();
        // The id comes from PlayerPrefs "currentID", not from GAMESTATE.user_id.
        request.id = PlayerPrefs.GetString("currentID");
        request.size = 50;
        PostRequest(request,10);
    }
    public override void OnError(string message)
    {
        result(false);
        base.OnError(message);
    }
    public override void Process(GetEventInfoResponse data)
    {
        if(data!=null && data.info!=null)
        {
            Debug.Log("Get Data Rank" + data.rank);
            List<EventAward> rankRewards = data.rankRewards;
            GAMESTATE.EV = data.records;
            GAMESTATE.eventInfo = data.info;
            // If the rank does not parse as an int, TryParse sets GAMESTATE.rank to 0, which
            // GetAwardEvent treats as within the top 20.
            int.TryParse(data.rank, out GAMESTATE.rank);
            Singleton<TimeEvent>.Instance.HandleEvent();
            result(true);
        }  
        else
        {
            result(false);
        }
    }
}
