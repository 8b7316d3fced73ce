/*
 * A ball server request, holding only the type it was built with.
 */
namespace BallClient
{
    public class BallRequest
    {
        public BallRequestType type { get; set; }

        public BallRequest(BallRequestType type)
        {
            this.type = type;
        }
    }
}
