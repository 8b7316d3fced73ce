// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum CollectGold
{
    BossReward,
    Campaign,
    Chest,
    ClanReward,
    DailyGift,
    DailyQuest,
    Endless,
    Event,
    GilfCode,
    IAP,
    InviteFriends,
    PVPReward,
    PvP,
    PvPArena,
    RefundJoinClan,
    ShopClan,
    SpecialMode,
    Spin,
    VIPdailyreward,
    VIPreward,
    /// <summary>
    /// There are three separate video labels: WatchVideoBonus, WatchVideoInShop and WatchVideoX2.
    /// Pick the one that matches the source.
    /// </summary>
    WatchVideoBonus,
    WatchVideoInShop,
    WatchVideoX2,
    WeekyQuest
}
