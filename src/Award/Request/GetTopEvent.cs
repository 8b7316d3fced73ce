/*
 * Requests the top 20 entries of the current event for the user and replaces GAMESTATE.EV with
 * them when records come back. No callback reports the outcome.
 */
using UnityEngine;
using BraroTo.Message;
using BraroTo.Message.Impl.Event;
using BraroTo.Data;

public class GetTopEvent : RequestBehaviour<GetTopEventRequest, GetTopEventResponse>
{
    public void Request()
    {
        GetTopEventRequest request=new GetTopEventRequest();
        request.eventId = GAMESTATE.eventInfo.id;
        request.id = GAMESTATE.user_id;
        request.size = 20;
        PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
    }
    public override void Process(GetTopEventResponse data)
    {
        if(data.records!=null)
        {
            // GetInforEvent fills the same field, so whichever reply arrives later wins.
            GAMESTATE.EV = data.records;
        }
    }
}
