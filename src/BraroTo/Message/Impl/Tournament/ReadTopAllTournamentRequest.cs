/*
 * Request of type READ_TOP_ALL_TOURNAMENT with the user id and a size.
 */
namespace BraroTo.Message.Impl.Tournament
{
    public class ReadTopAllTournamentRequest : BaseRequest
	{
		public ReadTopAllTournamentRequest() : base(AbiRequestType.READ_TOP_ALL_TOURNAMENT)
		{
		}

		public string userId { get; set; }
		public int size { get; set; }
	}
}
