/*
 * Request of type GET_DATA_BEST_SALE that sends no fields beyond its type.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetDataBestSaleRequest : BaseRequest
    {

        public GetDataBestSaleRequest() : base(AbiRequestType.GET_DATA_BEST_SALE)
        {
        }
    }
}
