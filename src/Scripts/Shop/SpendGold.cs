// Why gold, crystal, chests or tickets changed hands: the analytics label.
public enum SpendGold
{
    Card,
    ChangeAvatar,
    CreateClan,
    DonateClan,
    ItemInGame,
    JoinClan,
    PvP,
    /// <summary>
    /// Relife is the label passed when gold buys a revive from the save-me dialog.
    /// </summary>
    Relife,
    Ship,
    Spin,
    UpgradeMiniShip,
    UpgradeSpaceship
}
