/*
 * The data property uses global::Message, because Message alone would resolve to the
 * BraroTo.Message namespace.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetMessageResponse : BaseResponse
    {
        public GetMessageResponse()
        {
        }
        public global::Message data { get; set; }
    }
}
