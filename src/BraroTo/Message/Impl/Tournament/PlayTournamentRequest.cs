/*
 * Request of type PLAY_TOURNAMENT with date and start strings, a gold amount and a league number.
 */
namespace BraroTo.Message.Impl.Tournament
{
    public class PlayTournamentRequest : BaseRequest
    {
        public string date { get; set; }
        public string start { get; set; }
        public int gold { get; set; }
        public int league { get; set; }

        public PlayTournamentRequest() : base(AbiRequestType.PLAY_TOURNAMENT)
        {
        }
    }
}
