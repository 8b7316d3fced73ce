using BraroTo.Message.Impl.Ext;

// The ship the server offers to rent, for the Home event button (Rentmanager.Handle_MiniRentPack).
public class GetRent : RequestBehaviour<GetRentRequest, GetRentResponse>
{
    public void Request()
    {
        GetRentRequest request = new GetRentRequest();
        PostRequest(request, 10);
    }

    public override void Process(GetRentResponse data)
    {
        if (data != null && data.status == (int)ClientLibStt.ACTION_OK && data.data != null)
        {
            Rentmanager.instance.Handle_MiniRentPack(data.data);
        }
    }
}
