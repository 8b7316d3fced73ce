/*
 * Request of type LOAD_GAME with the id and device type whose save should be loaded.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class LoadGameRequest : BaseRequest
    {
        public string id { get; set; }

        public DeviceType deviceType { get; set; }

        public LoadGameRequest() : base(AbiRequestType.LOAD_GAME)
        {
        }
    }
}
