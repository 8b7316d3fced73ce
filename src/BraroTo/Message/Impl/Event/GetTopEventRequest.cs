/*
 * Request of type GET_TOP_EVENT with a user id, an event id and a size.
 */
namespace BraroTo.Message.Impl.Event
{
    public class GetTopEventRequest : BaseRequest
    {
        public string id { get; set; }
        public int eventId { get; set; }
        public int size { get; set; }
        public GetTopEventRequest() : base(AbiRequestType.GET_TOP_EVENT)
        {
        }
    }
}
