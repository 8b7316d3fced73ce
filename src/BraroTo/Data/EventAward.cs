namespace BraroTo.Data
{
    // The award of an event rank.
    public class EventAward
    {
        public int rank { get; set; }
        public int gold { get; set; }
        public int crystal { get; set; }
    }
}
