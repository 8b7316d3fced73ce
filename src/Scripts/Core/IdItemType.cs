// Item ids of the reward overlay (UIRewardAll): its pictures are indexed by id - 1. TypeGame and TypeRewardAll use the same ids.
public enum IdItemType
{
    NORMAL_CHEST = 24
}
