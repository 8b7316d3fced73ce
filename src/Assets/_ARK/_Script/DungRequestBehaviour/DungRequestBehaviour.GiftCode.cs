// The hub's gift code request to the game's server (/api1/as/pack).
public partial class DungRequestBehaviour
{
    public static GetGiftCodeRequest mGiftCodeRequest;

    partial void AddGiftCodeRequests()
    {
        mGiftCodeRequest = gameObject.AddComponent<GetGiftCodeRequest>();
    }
}
