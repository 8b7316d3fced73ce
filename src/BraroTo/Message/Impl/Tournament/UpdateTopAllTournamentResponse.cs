/*
 * Reply to an all-tournament score update, carrying only BaseResponse fields.
 */
using GameDevWare.Serialization;

namespace BraroTo.Message.Impl.Tournament
{
    public class UpdateTopAllTournamentResponse: BaseResponse
    {
        public UpdateTopAllTournamentResponse() { }
    }
}
