// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum CollectCrystal
{
    Achievement,
    BossDrop,
    BossReward,
    Chest,
    ClanReward,
    DailyGift,
    DailyQuest,
    Event,
    GiftCode,
    IAP,
    /// <summary>
    /// PVPReward, PvP and PvPArena are separate labels, so pick the one that matches the source.
    /// </summary>
    PVPReward,
    PvP,
    PvPArena,
    ShopClan,
    SpecialMode,
    Spin,
    VIPdailyReward,
    VIPreward,
    VideoReward,
    WeekyQuest
}
