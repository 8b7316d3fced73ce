/*
 * Response carrying the Mini_RentPack data returned with the status.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetRentResponse : BaseResponse
    {
        public GetRentResponse()
        {
        }
        public Mini_RentPack data { get; set; }
    }
}
