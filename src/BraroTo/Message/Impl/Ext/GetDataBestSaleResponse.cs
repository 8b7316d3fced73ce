/*
 * Response carrying the DataBestSale object next to the status.
 */
namespace BraroTo.Message.Impl.Ext
{
    public class GetDataBestSaleResponse : BaseResponse
    {

        public DataBestSale data { get; set; }

        public GetDataBestSaleResponse()
        {
        }
    }
}
