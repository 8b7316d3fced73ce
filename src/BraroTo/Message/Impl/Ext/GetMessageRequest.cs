/*
 * Request of type GET_MESSAGE that sends no fields beyond its type.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetMessageRequest : BaseRequest
    {
        
        public GetMessageRequest() : base(AbiRequestType.GET_MESSAGE)
        {

        }
    }
}
