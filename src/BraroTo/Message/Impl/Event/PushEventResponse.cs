/*
 * Response to a push event request, carrying only the inherited status.
 */
namespace BraroTo.Message.Impl.Event
{
    public class PushEventResponse : BaseResponse
    {
        public PushEventResponse()
        {
        }
    }
}
