/*
 * Response type adding no fields to ClanBaseResponse.
 */
using ExitGames.Client.Photon;

namespace Clan
{
    public class TransferClanAccountResponse : ClanBaseResponse
    {
        
    }
}
