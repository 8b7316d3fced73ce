namespace BraroTo.Data
{
    // A player's arena run on the server: wins, and (as the client sends it) the hearts left.
    public class PvPArenaRecord : UserBase
    {
        public string id { get; set; }
        public string userId { get; set; }
        public string nickname { get; set; }
        public string countryCode { get; set; }
        public int win { get; set; }
        public int lose { get; set; }
    }
}
