namespace BraroTo.Data
{
    // A gift code's award as the server sends it: its title and the three sets as JSON.
    public class Giftcode
    {
        public string Tit { get; set; }
        public string Set1 { get; set; }
        public string Set2 { get; set; }
        public string Set3 { get; set; }

        public Award getAward()
        {
            return new Award(Tit, Set1, Set2, Set3);
        }
    }
}
