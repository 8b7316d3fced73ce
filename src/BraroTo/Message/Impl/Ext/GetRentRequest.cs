/*
 * Request of type GET_RENT that sends no fields beyond its type.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetRentRequest : BaseRequest
    {
        public GetRentRequest() : base(AbiRequestType.GET_RENT)
        {

        }
    }
}
