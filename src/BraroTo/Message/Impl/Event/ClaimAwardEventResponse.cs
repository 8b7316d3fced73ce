/*
 * Response to a claim award request, carrying only the inherited status.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl.Event
{
    public class ClaimAwardEventResponse : BaseResponse
    {
        public ClaimAwardEventResponse()
        {

        }

    }
}
