namespace BraroTo.Data
{
    // The time-limited event the server runs: its name and, in unix milliseconds, when it opens, when play
    // ends and when the award time closes.
    public class EventInfo
    {
        public int id { get; set; }
        public string name { get; set; }
        public long beginTime { get; set; }
        public long endTime { get; set; }
        public long closeTime { get; set; }
    }
}
