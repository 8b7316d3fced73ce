/*
 * Response giving the tournament's players and rewards as integers.
 */
using BraroTo.Data;

namespace BraroTo.Message.Impl.Tournament
{
    public class PlayTournamentResponse : BaseResponse
    {
        public int players { get;  set; }
        public int rewards { get;  set; }

        public PlayTournamentResponse()
        {
        }
    }
}
