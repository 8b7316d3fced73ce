/*
 * Base class of the response messages, holding the status code that the handlers treat as success
 * when it is 0.
 */
using BraroTo.Data;

namespace BraroTo.Message
{
    public class BaseResponse
    {
        public int status { get; set; }

        public BaseResponse()
        {
        }
    }
}
