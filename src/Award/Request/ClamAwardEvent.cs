/*
 * Claims the current event's award for the user using GAMESTATE.eventInfo, so event info must be
 * loaded before RequestAwardEvent runs.
 */
using System;
using UnityEngine;
using BraroTo.Message;
using BraroTo.Message.Impl.Event;

public class ClamAwardEvent : RequestBehaviour<ClaimAwardEventRequest, ClaimAwardEventResponse>
{
    private Action<bool> result;
    public void RequestAwardEvent(Action<bool> result)
    {
        this.result=result;
        ClaimAwardEventRequest request =new ClaimAwardEventRequest();
        request.eventId = GAMESTATE.eventInfo.id;
        request.id = GAMESTATE.user_id;
        PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
        
    }
    public override void Process(ClaimAwardEventResponse data)
    {
        // Any non-null response reports true; its status is not read.
        if(data!=null)
        {
            this.result(true);
        }
        else
        {
            this.result(false);
        }
    }
}
