// The item ids of the reward overlay (see IdItemType).
public enum TypeGame
{
    GOLD = 1,
    CRYSTAL = 2
}
