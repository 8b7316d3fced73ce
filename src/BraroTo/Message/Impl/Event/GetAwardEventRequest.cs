/*
 * Request of type GET_AWARD_EVENT carrying a user id, an event id and a size for the award lookup.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl.Event
{
    public class GetAwardEventRequest : BaseRequest
    {
        public string id { get; set; }
        public int eventId { get; set; }
        public int size { get; set; }
        public GetAwardEventRequest() : base(AbiRequestType.GET_AWARD_EVENT)
        {
        }
    }
    
}
