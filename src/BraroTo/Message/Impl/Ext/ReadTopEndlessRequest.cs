/*
 * Request of type READ_TOP_ENDLESS with a user id and the number of entries in size.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class ReadTopEndlessRequest : BaseRequest
    {
        public ReadTopEndlessRequest() : base(AbiRequestType.READ_TOP_ENDLESS)
        {

        }
        public string id { get; set; }
        public int size { get; set; }
    }
}
