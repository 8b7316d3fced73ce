/*
 * Response holding the Giftcode data returned for a giftcode request.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl.Ext
{
    public class GetGiftcodeAwardResponse : BaseResponse
    {

        public Giftcode data { get; set; }

        public GetGiftcodeAwardResponse()
        {
        }
    }
}
