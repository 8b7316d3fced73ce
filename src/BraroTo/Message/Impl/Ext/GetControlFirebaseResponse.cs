/*
 * Response holding the ControlFirebaseDatabase data returned with the status.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetControlFirebaseResponse : BaseResponse
    {
        public GetControlFirebaseResponse()
        {
        }
        public ControlFirebaseDatabase data { get; set; }
    }
}
