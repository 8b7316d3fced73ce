namespace BraroTo.Data
{
    // The reward of the tournament ranks from rankFrom to rankTo.
    public class TournamentReward
    {
        public int rankFrom { get; set; }
        public int rankTo { get; set; }
        public int gold { get; set; }
        public int crystal { get; set; }
    }
}
