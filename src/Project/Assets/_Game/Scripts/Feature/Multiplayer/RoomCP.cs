// The combat-power leagues the quick-play popups recommend (indexes into CrossAdsConfig.combatPowerPvPRanges and
// league numbers of CPRange).
public enum RoomCP
{
    PVP_RANKING = 1,
    PVP_CRAZY = 2,
    PVP_READY = 3
}
