/*
 * Response holding member and clan info, the leader's id and name, a clanRank string and an
 * expandCost.
 */
namespace Clan
{
    public class ReadClanInfoResponse : ClanBaseResponse
    {
        public MemberInfo member { get; set; }
        public ClanInfo clan { get; set; }
        public string leaderUserId { get; set; }
        public string leaderName { get; set; }
        public string clanRank { get; set; }
        public int expandCost { get; set; }
    }
}
