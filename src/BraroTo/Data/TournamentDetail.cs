using System.Collections.Generic;

namespace BraroTo.Data
{
    // One tournament's table: its top players, the asking player's own score and rank, and how many played.
    public class TournamentDetail
    {
        public string date { get; set; }
        public List<TournamentUserScore> records { get; set; }
        public TournamentUserScore me { get; set; }
        public int players { get; set; }
    }
}
