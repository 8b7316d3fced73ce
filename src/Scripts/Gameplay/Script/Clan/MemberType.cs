/*
 * Two clan roles: MEMBER is 0 and LEADER is 1.
 */
namespace Clan
{
    public enum MemberType
    {
        MEMBER,
        LEADER
    }
}
