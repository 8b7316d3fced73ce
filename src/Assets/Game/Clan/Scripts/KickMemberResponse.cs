/*
 * Response type adding no fields to ClanBaseResponse.
 */
namespace Clan
{
    public class KickMemberResponse : ClanBaseResponse
    {
    }
}
