/*
 * Request of type CLAIM_AWARD_EVENT carrying a user id and the event id to claim for.
 */
namespace BraroTo.Message.Impl.Event
{
    public class ClaimAwardEventRequest : BaseRequest
    {

        public ClaimAwardEventRequest() : base(AbiRequestType.CLAIM_AWARD_EVENT)
        {
        }
        public string id { get; set; }
        public int eventId { get; set; }

    }
}
