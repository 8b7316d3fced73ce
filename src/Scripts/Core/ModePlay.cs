/// <summary>
/// The play modes, listed with the two PvP modes last.
/// </summary>
public enum ModePlay
{
    Camgpaign,
    BossMode,
    EndLess,
    SpecialMode,
    Event,
    Tourmament,
    PvP2,
    PvP4
}
