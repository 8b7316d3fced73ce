/*
 * Response holding the EventAward returned for an award request, next to the status.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl.Event
{
    public class GetAwardEventResponse : BaseResponse
    {
        public EventAward award { get; set; }
        public GetAwardEventResponse()
        {
        }
    }
}
