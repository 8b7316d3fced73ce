/*
 * Request of type PUSH_EVENT carrying one EventGame entry for the given event id.
 */
namespace BraroTo.Message.Impl.Event
{
    public class PushEventRequest : BaseRequest
    {
        public int eventId { get; set; }
        public EventGame evt { get; set; }

        public PushEventRequest() : base(AbiRequestType.PUSH_EVENT)
        {
        }
    }
}
