/*
 * A ball server reply, holding only its integer status code.
 */
namespace BallClient
{
    public class BallResponse
    {
        public int status { get; set; }
    }
}
