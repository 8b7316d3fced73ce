/*
 * Response to a mark user hack request, carrying only the status.
 */
namespace BraroTo.Message.Impl
{
    public class MarkUserHackResponse : BaseResponse
    {
        public MarkUserHackResponse()
        {
        }
    }
}
