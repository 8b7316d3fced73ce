/*
 * Sends one entry for the current event, built from the user's id and name in GAMESTATE; the reply
 * is ignored.
 */
using System;
using BraroTo.Data;
using BraroTo.Message;
using BraroTo.Message.Impl.Event;
using UnityEngine;

public class PushEvent : RequestBehaviour<PushEventRequest, PushEventResponse>
{
    private Action<bool> result;
    private Action<string> error;
    public void Requestt(int a,int i)
    {
        PushEventRequest request =new PushEventRequest();
        int b = a;
        int level = i;
        // The id packs the level above b: level 3 and b 1234 give 300001234. A level of 22 or more
        // exceeds the int range and wraps in the default unchecked context.
        int id = (level)*100000000 +b ;
        string userID = GAMESTATE.user_id;
        string name = GAMESTATE.name;
        EventGame eventGame = new EventGame(id, name, userID, level, b);
        request.evt = eventGame;
        request.eventId = GAMESTATE.eventInfo.id;
        PostRequest(request,10);
    }
    public override void OnError(string message)
    {
        base.OnError(message);
    }
    public override void Process(PushEventResponse data)
    {
    }
}
