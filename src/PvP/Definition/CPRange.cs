// The combat-power league of a player (int-cast 1..6), from CrossAdsConfig.combatPowerPvPRanges.
public enum CPRange
{
    Range_1 = 1,
    Range_2,
    Range_3,
    Range_4,
    Range_5,
    Range_6
}
