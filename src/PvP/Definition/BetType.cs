// What a PvP match is bet in.
public enum BetType
{
    Gold,
    Crystal
}
