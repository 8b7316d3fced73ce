/*
 * Response carrying the LiveOps data returned with the status.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetLiveOpsResponse : BaseResponse
    {

        public LiveOps data { get; set; }

        public GetLiveOpsResponse()
        {
        }
    }
}
