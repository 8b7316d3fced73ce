/*
 * Response type that reuses SearchClanResponse unchanged, so results arrive in its clans list.
 */
namespace Clan
{
    public class FetchRandomClanResponse : SearchClanResponse
    {
    }
}
