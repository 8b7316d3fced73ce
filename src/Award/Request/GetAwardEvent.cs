/*
 * Queries the current event's award for the user and reports an int through the stored callback: 0
 * when no request is sent or it fails, 2 for status 403, and 1 for any other reply.
 */
using System;
using UnityEngine;
using BraroTo.Message;
using BraroTo.Message.Impl.Event;

public class GetAwardEvent : RequestBehaviour<GetAwardEventRequest, GetAwardEventResponse>
{
    private Action<int> result;
    public void RequestAwardEvent(Action<int> result)
    {
        Debug.Log("Request GetAward Event");
        this.result=result;
        GetAwardEventRequest request=new GetAwardEventRequest();
        // A rank above 20 skips the network and reports 0 at once. For example, rank 21 gives 0,
        // while rank 5 posts a request. GetInforEvent fills GAMESTATE.rank.
        if(GAMESTATE.rank>20)
        {
            result(0);
        }
        else
        {
            request.id = GAMESTATE.user_id;
            request.size = 50;
            request.eventId = GAMESTATE.eventInfo.id;
            PostRequest(request,10);
        }
    }
    public override void OnError(string message)
    {
        result(0);
        base.OnError(message);
    }
    public override void Process(GetAwardEventResponse data)
    {
        Debug.Log("data GetAward Event" +data);
        if(data!=null)
        {
            // Every status other than 403 maps to 1.
            if(data.status == 403)
            {
                result(2);
            }
            else
            {
                result(1);
            }
        }
        else
        {
            result(0);
        }
    }
}
