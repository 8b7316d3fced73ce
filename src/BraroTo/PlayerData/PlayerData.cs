// The namespace PvPGameManager and PvPModeManager import; the player data they use is PvPPlayerData.
namespace BraroTo.PlayerData
{
}
