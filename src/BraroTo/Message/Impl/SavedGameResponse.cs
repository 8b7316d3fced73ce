/*
 * Response to a save that carries only the inherited status.
 */
namespace BraroTo.Message.Impl
{
    public class SaveGameResponse : BaseResponse
    {
    }
}
