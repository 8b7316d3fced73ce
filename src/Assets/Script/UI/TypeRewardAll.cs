// The item ids of the reward overlay (see IdItemType).
public enum TypeRewardAll
{
    GOLD = 1
}
