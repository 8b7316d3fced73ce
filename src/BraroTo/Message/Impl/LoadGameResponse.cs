/*
 * Response holding SavedData, whose inner data string SyncLoadGameBehaviour deserializes as
 * SyncData JSON.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl
{
    public class LoadGameResponse : BaseResponse
    {
        public SavedData data { get; set; }

        public LoadGameResponse() { }
    }
}
