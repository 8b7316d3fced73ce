namespace BraroTo.Data
{
    // A player's row on the server's PvP leaderboard.
    public class PvPUserScore
    {
        public string id { get; set; }
        public string nickname { get; set; }
        public string userId { get; set; }
        public int pvpPoint { get; set; }
        public int rank { get; set; }
        public int stars { get; set; }
        public PvPBadge badge { get; set; }
    }
}
