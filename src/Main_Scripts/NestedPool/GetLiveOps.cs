using BraroTo.Message.Impl.Ext;

// The live-ops offer the server runs, for the Home event button (Rentmanager.HandleLiveOps).
public class GetLiveOps : RequestBehaviour<GetLiveOpsRequest, GetLiveOpsResponse>
{
    public void Request()
    {
        GetLiveOpsRequest request = new GetLiveOpsRequest();
        PostRequest(request, 10);
    }

    public override void Process(GetLiveOpsResponse data)
    {
        if (data != null && data.status == (int)ClientLibStt.ACTION_OK && data.data != null)
        {
            Rentmanager.instance.HandleLiveOps(data.data);
        }
    }
}
