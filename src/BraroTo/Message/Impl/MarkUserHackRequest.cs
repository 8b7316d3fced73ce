/*
 * Request of type MARK_USER_HACK that sets the hack flag for the given user id.
 */
namespace BraroTo.Message.Impl
{
    public class MarkUserHackRequest : BaseRequest
    {
        public MarkUserHackRequest() : base(AbiRequestType.MARK_USER_HACK)
        {
        }
        public string userId { get; set; }
        public bool hack { get; set; }

        
    }
}
