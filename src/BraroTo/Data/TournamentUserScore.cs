namespace BraroTo.Data
{
    // A player's best result in one tournament: wave reached and the time it took.
    public class TournamentUserScore
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string nickname { get; set; }
        public int wave { get; set; }
        public string time { get; set; }
        public int rank { get; set; }
    }
}
