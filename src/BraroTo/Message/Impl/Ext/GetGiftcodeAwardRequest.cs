/*
 * Request of type GET_GIFTCODE_AWARD that sends the code string to look up.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetGiftcodeAwardRequest : BaseRequest
    {
        public string code { get; set; }
        public GetGiftcodeAwardRequest() : base(AbiRequestType.GET_GIFTCODE_AWARD)
        {
        }
    }
}
