/*
 * Request of type GET_LIVEOPS that sends no fields beyond its type.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetLiveOpsRequest : BaseRequest
    {

        public GetLiveOpsRequest() : base(AbiRequestType.GET_LIVEOPS)
        {
        }
    }
}
