/*
 * Request of type SAVE_GAME carrying the SavedData to upload and its device type.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class SaveGameRequest : BaseRequest
    {
        public SavedData data { get; set; }

        public DeviceType deviceType { get; set; }

        public SaveGameRequest() : base(AbiRequestType.SAVE_GAME)
        {
        }
    }
}
