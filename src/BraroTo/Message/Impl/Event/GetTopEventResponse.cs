/*
 * Response with the list of event records and the user's rank, kept as a string.
 */
using BraroTo.Data;
using System.Collections.Generic;

namespace BraroTo.Message.Impl.Event
{
    public class GetTopEventResponse : BaseResponse
    {
        public GetTopEventResponse()
        {
        }
        public List<EventGame> records { get; set; }
        public string rank { get; set; }
    }
}
