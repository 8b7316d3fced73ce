namespace BraroTo.Data
{
    // Today's tournament: its date key, and in unix milliseconds when it starts, ends and the reward time closes;
    // the gold a revive costs in it.
    public class TournamentConfig
    {
        public string date { get; set; }
        public long startTime { get; set; }
        public long endTime { get; set; }
        public long rewardTime { get; set; }
        public int reviveGold { get; set; }
    }
}
