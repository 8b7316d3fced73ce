/*
 * Request of type GET_EVENT_INFO with a user id, an event id, a size and a long timestamp.
 */
namespace BraroTo.Message.Impl.Event
{
    public class GetEventInfoRequest : BaseRequest
    {
        public string id { get; set; }
        public int eventId { get; set; }
        public int size { get; set; }
        public long timestamp { get; set; }
        public GetEventInfoRequest() : base(AbiRequestType.GET_EVENT_INFO)
        {
        }
    }
}
