/*
 * Request carrying userId and kickUserId, tagged KICK_MEMBER through the base constructor.
 */
namespace Clan
{
    public class KickMemberRequest : ClanBaseRequest
    {
        public string userId { get; set; }
        public string kickUserId { get; set; }

        public KickMemberRequest() : base(ClanRequestType.KICK_MEMBER)
        {
        }
    }
}
