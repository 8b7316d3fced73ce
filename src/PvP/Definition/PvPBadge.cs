// The PvP rank badges, by level group (int-cast 1..5).
public enum PvPBadge
{
    None,
    Bronze,
    Silver,
    Gold,
    Platinum,
    Diamond
}
