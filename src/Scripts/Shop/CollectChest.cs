// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum CollectChest
{
    /// <summary>
    /// Boss is one source of chests among the eight labels here.
    /// </summary>
    Boss,
    Buy,
    ClanReward,
    DailyGift,
    DailyQuest,
    DailyVipReward,
    IAP,
    SpecialMode
}
