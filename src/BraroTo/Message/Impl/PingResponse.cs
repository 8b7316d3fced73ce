/*
 * Response carrying an int id and a long timestamp alongside the status.
 */
namespace BraroTo.Message.Impl
{
    public class PingResponse : BaseResponse
    {
        public int id { get; set; }
        public long timestamp { get; set; }

        public PingResponse()
        {
        }
    }
}
