/*
 * Fetches a server message and, only on an OK status, stores it in GAMESTATE.Mes and sets
 * GAMESTATE.IsMessage to 1; any other outcome leaves both fields as they were.
 */
using BraroTo.Message;
using BraroTo.Message.Impl.Ext;
using UnityEngine;

public class GetMessage : RequestBehaviour<GetMessageRequest, GetMessageResponse>
{
    public void Request()
    {
        GetMessageRequest request=new GetMessageRequest();
        PostRequest(request,10);
    }
    public override void OnError(string error)
    {
        base.OnError(error);
    }
    public override void Process(GetMessageResponse data)
    {
        if (data != null)
        {
            if(data.status == (int)ClientLibStt.ACTION_OK)
            {
                GAMESTATE.Mes = data.data;
                GAMESTATE.IsMessage = 1;
            }
        }
    }
}
