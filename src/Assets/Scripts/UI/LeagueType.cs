// The tournament leagues, by combat-power range (int-cast 1..6, as CPRange).
public enum LeagueType
{
    Fly = 1,
    Owl,
    Hawk,
    Phoenix,
    Dragon,
    Super
}
