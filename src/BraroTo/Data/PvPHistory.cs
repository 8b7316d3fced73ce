namespace BraroTo.Data
{
    // One finished PvP match, as stored on the server.
    public class PvPHistory
    {
        public string id { get; set; }
        public string opId { get; set; }
        public int bet { get; set; }
        public BetType betType { get; set; }
        public bool win { get; set; }
    }
}
