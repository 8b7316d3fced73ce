namespace BraroTo.Data
{
    // A player's results over all tournaments.
    public class TournamentAllScore
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string nickname { get; set; }
        public int highWave { get; set; }
    }
}
