/*
 * Request of type GET_CONTROL_FIREBASE that sends no fields beyond its type.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetControlFirebaseRequest : BaseRequest
    {
        public GetControlFirebaseRequest() : base(AbiRequestType.GET_CONTROL_FIREBASE)
        {

        }
    }
}
